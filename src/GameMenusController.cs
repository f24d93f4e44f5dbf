/*
 * Controls the in-game menus and HUD for a level. It shows and hides the pause, timeout,
 * game-over, store, level-finish, rate and hurry-up panels, fills the bars for time, coins and
 * score, and loads scenes for restart, menu and next level. Start registers this controller and
 * the HUD canvas with GameManager, and Time.timeScale works as the pause switch: it is set to 0
 * when most panels open and back to 1 in ResumeGame and StartGame. GUIActive records that a panel
 * is open, so sending the app to the background pauses the game only during play. It also starts
 * the ad and notification services and shows ads after game over and level finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameMenusController : MonoBehaviour
{ 	

    private GameObject WatchVideoBtn;
    private GameObject NextLevelButtonForRewarded;

    /// <summary>
    /// turnAds is the counter CheckAdsUnity increments, wraps from 2 back to 0 and stores in
    /// PlayerPrefs.
    /// </summary>
    [Header("Show Ads Each")]
    [Space(10)]
    public int turnAds;

    [Header("GUI OBjects")]
    [Space(10)]
    public GameObject GUIS;
    public GameObject MainGUI;
    public GameObject ControlsGUI;
    public GameObject LoadingGUI;
    public GameObject PauseGUI;
    public GameObject GetReadyGUI;
    public GameObject TimeoutGUI;
    public GameObject StoreGUI;
    public GameObject RateGUI;
    public GameObject LevelFinishGUI;
    public GameObject[] LevelFinishStars;
    public Sprite StarEnabledSprite;
    public GameObject HurryUpGUI;  

    [Header("TEXT OBjects")]
    [Space(10)]
    public GameObject PauseText;
    public GameObject TimeoutText;
    public GameObject LevelCompleteText;
    public GameObject ScoreLevelFinishText;
    public GameObject HighscoreText;
    public GameObject ScoreText;
    public GameObject TimeText;
    public GameObject TimeFrontImg;
    public GameObject ScoreFrontImg;
    public GameObject coinsFrontImg;

    public GameObject CoinsText;
    public GameObject HurryUpText;

    [Header("OneSignal IDs")]
    [Space(10)]
    public string OneSignalID = "YOUR_ONESIGNAL_APP_ID";

    [Header("Other OBjects")]
    [Space(10)]
    public GameObject levelCompleteRestartButton;
    public GameObject levelCompleteNextLevelButton;
    public GameObject levelCompleteMenuButton;
    private Text CoinsTextText;
    private Text TimeTextText;
    private Text ScoreTextText;
    private bool GUIActive;
    /// <summary>
    /// Awake activates the GUIS root before any Start runs and initializes ads before any are
    /// requested.
    /// </summary>
    void Awake()
    {
        ShowGUIS();

        Advertisements.Instance.Initialize();
    }

    void Start()
    {
        OneSignal.StartInit(OneSignalID)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on during play.
        Screen.sleepTimeout = -1;
        GameManager.Instance.gameMenusController = this;
        // Time.timeScale persists across scene loads, so a pause or finish panel from the previous
        // scene could otherwise leave the game frozen.
        Time.timeScale = 1f; 
        MainGUI.SetActive(false);
        GetReadyGUI.SetActive(true);
        // The level opens in a get-ready state with the loading panel shown; StartGame later sets
        // gameStarted and shows the controls.
        GameManager.Instance.gameStarted = false;
        GameManager.Instance.GameGUICanvas = MainGUI;
        LoadingGUI.SetActive(true);
        StoreGUI.SetActive(false);
        HurryUpGUI.SetActive(false);
        RateGUI.SetActive(false);

        CoinsTextText = CoinsText.GetComponent<Text>();
        ScoreTextText = ScoreText.GetComponent<Text>();
        TimeTextText = TimeText.GetComponent<Text>();
        GameManager.Instance.gameCoinsObject = CoinsTextText.gameObject;
        InitTexts();    
    }
    
    public void HideMainGUI()
    {
        MainGUI.SetActive(false);
    }
    private void InitTexts()
    {
        PauseText.GetComponent<Text>().text = StaticStrings.pauseText;     
        TimeoutText.GetComponent<Text>().text = StaticStrings.timeoutText;
        LevelCompleteText.GetComponent<Text>().text = StaticStrings.levelCompleteText;       
        ScoreLevelFinishText.GetComponent<Text>().text = StaticStrings.scoreLevelCompleteText;
        // The highscore text stays hidden until ShowLevelFinishHighScoreText is called.
        HighscoreText.SetActive(false);
        HighscoreText.GetComponent<Text>().text = StaticStrings.highscoreText;
        HurryUpText.GetComponent<Text>().text = StaticStrings.hurryUpText;
    }

    public void PauseGame()
    {
        // Pausing is ignored once the level is finished, so the pause panel cannot cover the
        // finish panel.
        if (!GameManager.Instance.playerController.isLevelFinished())
        {
            GameManager.Instance.MusicManager.MuteMusic(true);
            GUIActive = true;
            Time.timeScale = 0;
            MainGUI.SetActive(false);
            PauseGUI.SetActive(true);
        }
    }

    public void TimeoutShow()
    {
        GameManager.Instance.MusicManager.MuteMusic(true);
        GUIActive = true;
        Time.timeScale = 0;
        TimeoutText.GetComponent<Text>().text = StaticStrings.timeoutText;
        MainGUI.SetActive(false);
        TimeoutGUI.SetActive(true);
    }

    /// <summary>
    /// Unlike TimeoutShow, this leaves Time.timeScale unchanged and reuses the timeout panel with
    /// the game-over text.
    /// </summary>
    public void GameOverShow()
    {

        ShowAnyReadyInterstitialADS();

        GameManager.Instance.MusicManager.MuteMusic(true);
        GUIActive = true;

        TimeoutText.GetComponent<Text>().text = StaticStrings.gameOverText;
        TimeoutGUI.SetActive(true);
    }

    public void AfterRewardedVideoHandller()
    {
        LoadingGUI.SetActive(true);
        // Example: at level 5 with 5 unlocked, 6 is saved if LevelsCount is at least 6.
        // CurrentLevel is then set to the saved maximum, so the reload starts at the highest
        // unlocked level.
        if (GameManager.Instance.CurrentLevel + 1 > PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl) && GameManager.Instance.CurrentLevel + 1 <= StaticStrings.LevelsCount)
        {
            PlayerPrefs.SetInt(StaticStrings.PrefsMaxUnlockedLvl, GameManager.Instance.CurrentLevel + 1);
            PlayerPrefs.Save();
        }
        StaticStrings.EnableSkipLevelNextTime = false;
        GameManager.Instance.CurrentLevel = PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl);
        SceneManager.LoadScene("GameScene");
    }

    public void LevelFinishShow(bool gameComplete=false)
    {
        HurryUpGUI.SetActive(false);
        GameManager.Instance.MusicManager.MuteMusic(true);
        GUIActive = true; 
        Time.timeScale = 0;       
        LevelFinishGUI.SetActive(true);        
        // A completed game hides the Next button and moves Restart and Menu to x -60 and 60,
        // either side of the centre. An ordinary finish sets EnableSkipLevelNextTime to true;
        // completing the game sets it to false.
        if (gameComplete)
        {
            StaticStrings.EnableSkipLevelNextTime = false;
            LevelCompleteText.GetComponent<Text>().text = StaticStrings.gameFinishedText;
            levelCompleteNextLevelButton.SetActive(false);      
            levelCompleteRestartButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-60, levelCompleteRestartButton.GetComponent<RectTransform>().anchoredPosition.y);
            levelCompleteMenuButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(60, levelCompleteMenuButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            StaticStrings.EnableSkipLevelNextTime = true;
        }

        ShowAnyReadyInterstitialADS();
    }

    public void ShowLevelFinishHighScoreText()
    {
        HighscoreText.SetActive(true);
    }

    public void UpdateLevelFinishHighScoreText(String text)
    {
        HighscoreText.GetComponent<Text>().text = text;
    }

    public void UpdateLevelFinishStars(int star)
    {
        // star indexes LevelFinishStars directly, so valid values run from 0 to its length minus
        // 1.
        LevelFinishStars[star].GetComponent<Image>().sprite = StarEnabledSprite;
    }
    
    public void UpdateLevelFinishScoreText(int score)
    {
        ScoreLevelFinishText.GetComponent<Text>().text = StaticStrings.scoreLevelCompleteText + "\n" + score;
    }

    public void ResumeGame()
    {
        GameManager.Instance.MusicManager.MuteMusic(false);
        GUIActive = false;
        Time.timeScale = 1;
        // ShowControlsGUI brings back the HUD, but the on-screen controls stay hidden when they
        // are turned off.
        ShowControlsGUI();
        LoadingGUI.SetActive(false);
        PauseGUI.SetActive(false);
        StoreGUI.SetActive(false);
    }

    public void ShowStoreGUI()
    {
        GameManager.Instance.MusicManager.MuteMusic(true);
        MainGUI.SetActive(false);
        Time.timeScale = 0;
        GUIActive = true;
        StoreGUI.SetActive(true);
    }

    public void ShowControlsGUI()
    {
        MainGUI.SetActive(true);
        if (!StaticStrings.EnableOnScreenControls)
        {
            ControlsGUI.SetActive(false);
        }
    }

    public void RestartLevel()
    {
        LoadingGUI.SetActive(true);
        // Weapon values are reset here only when that setting is on, whereas StartGame always
        // resets them.
        if (StaticStrings.ResetWeaponseAfterRestart)
        {
            ResetWeaponsVal();
        }
        StaticStrings.EnableSkipLevelNextTime = true;
        SceneManager.LoadScene("GameScene");
    }

    public void LoadNextLevel()
    {
        LoadingGUI.SetActive(true);
        SceneManager.LoadScene("MenuScene");
    }

    public void GoToMenu()
    {
        GameManager.Instance.Reset();
        LoadingGUI.SetActive(true);
        SceneManager.LoadScene("MenuScene");
    }

    public void HideGUIS()
    {
        GUIS.SetActive(false);
    }

    public void ShowGUIS()
    {
        GUIS.SetActive(true);
    }

    public void UpdateTimeText(int time)
    {
        // Example: 45 seconds left out of a TimeForLevel of 90 fills half the bar; the float cast
        // keeps the fraction from being truncated.
        TimeFrontImg.GetComponent<Image>().fillAmount = (float)time / StaticStrings.TimeForLevel;                                             
    }
    
    public void UpdateCoinsText(int coins, bool reset = false)
    {
        if (reset)
        {
            GameManager.Instance.coins = coins;
        }
        else
        {
            GameManager.Instance.coins += coins;
        }
        float factor = 0.0f;
        // The branch tests the amount passed in, not the total. Below 500 the bar measures the
        // total against a fixed 500, so a total of 250 gives 0.5. At 500 or more the total is
        // divided by the amount passed in. The result is then clamped to 0..1.
        if (coins < 500)
        {
            //default
            factor = (float)GameManager.Instance.coins / 500;
        }

        else
        {
            //from current lvl
            factor = (float)GameManager.Instance.coins / coins;
        }
        if (factor < 0f)
        {
            factor = 0f;
        }
        if (factor > 1f)
        {
            factor = 1f;
        }
        coinsFrontImg.GetComponent<Image>().fillAmount = factor;
    }

    public void UpdateScoreText(int score, bool reset = false)
    {
        // The level's stored best score, keyed by PrefsPoints plus the level number, is read
        // before the score changes. Below 2000 the bar measures against 2000; otherwise it
        // measures against that best, so a best of 4000 and a score of 1000 give 0.25.
        int PrevScore = PlayerPrefs.GetInt(StaticStrings.PrefsPoints + GameManager.Instance.CurrentLevel);
        if (reset)
        {
            GameManager.Instance.score = score;
        }
        else
        {
            GameManager.Instance.score += score;
        }
        float factor = 0.0f;
        if (PrevScore < 2000)
        {
            //default
            factor = (float)GameManager.Instance.score / 2000;
        }

        else
        {
            //from current lvl
            factor = (float)GameManager.Instance.score / PrevScore;
        }
        if (factor < 0f)
        {
            factor = 0f;
        }
        if (factor > 1f)
        {
            factor = 1f;
        }
        ScoreFrontImg.GetComponent<Image>().fillAmount = factor;
    }

    public void ResetWeaponsVal()
    {
        GameManager.Instance.LeaserVal = StaticStrings.Leaser_DefaultVal;
        GameManager.Instance.BombVal = StaticStrings.Bombr_DefaultVal;
        GameManager.Instance.FlameVal = StaticStrings.Flame_DefaultVal;
    }

    public void StartGame()
    {
        ResetWeaponsVal();
        Time.timeScale = 1;
        GameManager.Instance.gameStarted = true;
        GameManager.Instance.gameMenusController.ShowControlsGUI();
        GameManager.Instance.playerController.startTimer();
    }

    public void EnableLevelFinishButtons()
    {
        // Find looks the buttons up by exact child name.
        LevelFinishGUI.transform.Find("RestartButton").GetComponent<Button>().interactable = true;
        LevelFinishGUI.transform.Find("MenuButton").GetComponent<Button>().interactable = true;
        LevelFinishGUI.transform.Find("NextLevelButton").GetComponent<Button>().interactable = true;
    
        if (PlayerPrefs.GetInt(StaticStrings.PrefsRateWasDone) == 0 && StaticStrings.EnableRateDialog)
        {
            // The stored counter cycles from 0 to ShowRateDialogEvery - 1. With a value of 3, the
            // dialog opens on every third level finish, when the counter reads 2. Counting stops
            // once PrefsRateWasDone is nonzero.
            if (PlayerPrefs.GetInt(StaticStrings.PrefsRateDialog) == StaticStrings.ShowRateDialogEvery - 1)
            {
                RateGUI.SetActive(true);
            }
            PlayerPrefs.SetInt(StaticStrings.PrefsRateDialog, (PlayerPrefs.GetInt(StaticStrings.PrefsRateDialog) + 1) % StaticStrings.ShowRateDialogEvery);
        }
    }

    public void ShowHurryUpText()
    {
        HurryUpGUI.SetActive(true);
        // Invoke runs on scaled time, so the 5-second hide waits while the game is paused.
        Invoke("HideHurryUp", 5f);
    }

    public void HideHurryUp()
    {
        HurryUpGUI.SetActive(false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses only when the app goes to the background, no panel is already open and play has
        // started.
        if (pauseStatus && !GUIActive && GameManager.Instance.gameStarted)
        {
            PauseGame();
        }
    }

    /// <summary>
    /// Example: 20 percent of 50 gives 10, and PercentageCalculatorFromTwoValues(10, 50) gives 20.
    /// </summary>
    public static float PercentageCalculatorGetPercentOf(float percentageNeeded, float OfVal)
    {
        return (percentageNeeded / 100) * OfVal;
    }

    public static float PercentageCalculatorFromTwoValues(float Val_A, float Val_B)
    {
        return (Val_A / Val_B) * 100;
    }

    public void SHowRewardedVideoClicked()
    {
        ShowAnyReadyRewardedVideo();
    }

    public void ShowAnyReadyRewardedVideo()
    {
        if (Advertisements.Instance.IsRewardVideoAvailable())
        {
            Advertisements.Instance.ShowRewardedVideo(CompleteMethod);
        }

    }

    /// <summary>
    /// The rewarded-video callback only logs, and only in debug mode; it grants no reward.
    /// </summary>
    void CompleteMethod(bool completed,string advertiser)
    {
        if (Advertisements.Instance.debug)
        {
            Debug.Log("Closed rewarded from: " + advertiser + " -> Completed " + completed);
            GleyMobileAds.ScreenWriter.Write("Closed rewarded from: " + advertiser + " -> Completed " + completed);
        }
    }

    public void ShowAnyReadyInterstitialADS()
    {
        // Ads start from level 3. When no interstitial is ready, a rewarded video is shown
        // instead.
        if (GameManager.Instance.CurrentLevel > 2)
        {
            if (Advertisements.Instance.IsInterstitialAvailable())
            {
                Advertisements.Instance.ShowInterstitial();
            }
            else
            {
                Advertisements.Instance.ShowRewardedVideo(CompleteMethod);
            }
        }
    }

    void CheckAdsUnity()
    {
        turnAds++;

        if (turnAds == 2)
        {
            turnAds = 0;
        }
        PlayerPrefs.SetInt("turnAds", turnAds);
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

    }
}
