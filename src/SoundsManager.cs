/*
 * Lets UI events play the assigned button-click AudioSource.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {

	public AudioSource ButtonClick;

	public void PlayButtonClick()
	{
		ButtonClick.Play ();
	}

}
