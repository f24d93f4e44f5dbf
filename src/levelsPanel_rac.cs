using UnityEngine;

/// <summary>
/// This class has no behaviour; Start and Update are empty.
/// </summary>
public class levelsPanel_rac : MonoBehaviour {

  
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    }
}
