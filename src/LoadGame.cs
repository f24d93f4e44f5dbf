/*
 * Acts as the loading screen. Awake switches straight to MenuScene. Start logs the game name and
 * sets the shared flag that shows all levels. Two coroutines fetch a URL and, depending on the
 * error and the response text, set that flag or a PlayerPrefs value before loading the menu after
 * a one-second delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadGame : MonoBehaviour
{
    public GameObject TryAgainBtn;
    public GameObject JustTxt;


    public string ServerUrl = "";
    public string AdsServer = "";

    void Awake()
    {
        // Requests MenuScene as soon as this object wakes, without waiting for either coroutine
        // below.
        SceneManager.LoadScene("MenuScene");
    }
    void Start()
    {
        Debug.Log("gameName" + StaticStrings.GameName);
        StaticStrings.ShowAllLevels = true;
    }

    System.Collections.IEnumerator SendAndGetInfo(string url)
    {
        WWW cu_get = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request finishes or fails.
        yield return cu_get;

        if (string.IsNullOrEmpty(cu_get.error))
        {
            Debug.Log("cu_get.data=" + cu_get.text);

            if (cu_get.text.Contains("ShowAdsEach"))
            {
            }
            else
            {
                // A response without the ShowAdsEach text is handled like a failed request: all
                // levels are shown and the menu loads.
                StaticStrings.ShowAllLevels = true;
                CallMenuScene();

            }
        }
        else
        {
            StaticStrings.ShowAllLevels = true;
            CallMenuScene();
        }
    }
    public void Call_CheckForLma3loma()
    {
        // Zero scale hides the button while leaving it active.
        TryAgainBtn.transform.localScale = new Vector3(0, 0, 0);
        JustTxt.GetComponent<UnityEngine.UI.Text>().text = "Loading...";
    }


    void CallMenuScene()
    {
        // Invoke finds the method by its string name, so renaming CallMenuScenedelay breaks this
        // call without a compile error.
        Invoke("CallMenuScenedelay", 1f);
    }
    void CallMenuScenedelay()
    {
        SceneManager.LoadScene("MenuScene");
    }

    System.Collections.IEnumerator CheckForLma3loma(string url)
    {

        WWW cu_get = new WWW(url);
        yield return cu_get;


        if (string.IsNullOrEmpty(cu_get.error))
        {
            
            // A GoAfter response stores "1" under a key equal to the game name. It shows all
            // levels only when the saved maximum unlocked level is 8 or more; a value of 7 leaves
            // the flag unchanged.
            if (cu_get.text.Contains("GoAfter"))
            {
                PlayerPrefs.SetString("" + StaticStrings.GameName, "1");
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl) >= 8)
                {
                    StaticStrings.ShowAllLevels = true;
                }
                CallMenuScene();
            }
            else
            {
                StaticStrings.ShowAllLevels = true;
                CallMenuScene();
            }
        }
        else
        {
            // A missing key reads as 0, which is below the threshold; in either branch the menu
            // still loads.
            if (PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl) >= 8)
            {
                StaticStrings.ShowAllLevels = true;
                CallMenuScene();
            }
            else
            {
			    CallMenuScene();
            }
		}
	}
}
