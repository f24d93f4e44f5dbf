/*
 * Fills the rate dialog's labels from StaticStrings in Start, and each of its three buttons hides
 * the dialog. OpenStore and NeverShow also store 1 under the rate-done PlayerPrefs key, while
 * LaterShow leaves that key unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateGUIController : MonoBehaviour {

	public GameObject text;
	public GameObject okButton;
	public GameObject laterButton;
	public GameObject neverButton;
	public GameObject gui;

	// Use this for initialization
	void Start () {
		text.GetComponent<Text>().text = StaticStrings.RateDialogText;
		okButton.GetComponent<Text> ().text = StaticStrings.RateDialogOkText;
		laterButton.GetComponent<Text> ().text = StaticStrings.RateDialogLaterText;
		neverButton.GetComponent<Text> ().text = StaticStrings.RateDialogNeverText;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OpenStore ()
	{
		PlayerPrefs.SetInt (StaticStrings.PrefsRateWasDone, 1);
		Application.OpenURL("market://details?id=" + Application.identifier);
		gui.SetActive (false);
	}

	public void LaterShow ()
	{
		gui.SetActive (false);
	}

	public void NeverShow ()
	{
		gui.SetActive (false);
		PlayerPrefs.SetInt (StaticStrings.PrefsRateWasDone, 1);
	}
}
