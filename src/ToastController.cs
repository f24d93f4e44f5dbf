/*
 * Shows a message in a toast's label, and Destroy removes the whole toast object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastController : MonoBehaviour {

	public GameObject text;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetText(string txt)
	{
		text.GetComponent<Text> ().text = txt;
	}

	public void Destroy()
	{
		GameObject.Destroy (gameObject);
	}
}
