/*
 * Shows the player's progress toward the level finish as a percentage. Until an object tagged
 * finalmap exists, each frame looks up the tagged finalmap, playermap and completed objects. After
 * that, each frame moves the finalmap marker to this object's local position and writes the ratio
 * of the two x positions into the completed Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFinishFlag : MonoBehaviour
{
    private RectTransform finalmap;
    private RectTransform Completed;
    private RectTransform playermap;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (finalmap != null && playermap != null)
        {
            finalmap.anchoredPosition = transform.localPosition;
            
            // The ratio is rounded by formatting with "0" and then parsed back to an int; for
            // example, a player x of 150 and a finish x of 600 give 25, shown as "25%".
            int Percentage=int.Parse((playermap.anchoredPosition.x / finalmap.anchoredPosition.x*100f).ToString("0"));
            if (Percentage <= 100)
            {
                Completed.GetComponent<Text>().text = "" + Percentage + "%";
            }
            else
            {
                // Beyond 100 percent the label is cleared instead of showing a value.
                Completed.GetComponent<Text>().text = "";
            }
        }
        else
        {
            // Only the finalmap tag is tested, so the playermap and completed tagged objects are
            // expected to exist by then as well.
            if (GameObject.FindGameObjectWithTag("finalmap") != null)
            {
                finalmap = GameObject.FindGameObjectWithTag("finalmap").GetComponent<RectTransform>();
                playermap = GameObject.FindGameObjectWithTag("playermap").GetComponent<RectTransform>();
                Completed = GameObject.FindGameObjectWithTag("completed").GetComponent<RectTransform>();
            }
        }
    }
}
