/*
 * Checks the boot scene, the pause, store and restart menus, rewarded video, the rate dialog, the
 * progress display, the overlays and the push and ad setup. The tests load scenes with Play.Level
 * or GameScene.Load and call menu methods directly. A scene change takes effect only at the end of
 * a frame, so frames run before Engine.LoadedScene or GameScene.Current is checked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BootRequestsTheMenuAndTryAgainShowsLoading()
    {
        Engine.Reset();
        StaticStrings.ShowAllLevels = false;
        // Registers the boot builder under the scene name that LoadScene asks for; the frame after
        // it loads the scene.
        Engine.AddScene("StartScene", Program.BuildBoot);
        SceneManager.LoadScene("StartScene");
        Engine.Frame();
        LoadGame load = GameObject.Find("LoadGame").GetComponent<LoadGame>();
        load.Call_CheckForLma3loma();
        // Calling Call_CheckForLma3loma hides the retry button by scaling it to zero and shows the
        // loading text at once.
        Assert.Equal(Vector3.zero, load.TryAgainBtn.transform.localScale);
        Assert.Equal("Loading...", load.JustTxt.GetComponent<Text>().text);
        // The next frame moves on to MenuScene, sets ShowAllLevels and removes the loader.
        Engine.Frame();
        Assert.Equal("MenuScene", Engine.LoadedScene);
        Assert.True(StaticStrings.ShowAllLevels);
        Assert.Null(GameObject.Find("LoadGame"));
    }

    [Fact]
    public void PauseStoreRestartAndMenusWork()
    {
        GameScene s = GameScene.Load(1);
        // A pause before s.Play is ignored; after Land, Play and a frame, the same message opens
        // the pause panel, stops time and mutes the music.
        s.Menus.gameObject.SendMessage("OnApplicationPause", true);
        Assert.False(s.Menus.PauseGUI.activeSelf);
        s.Land();
        s.Play();
        Engine.Frame();
        s.Menus.gameObject.SendMessage("OnApplicationPause", true);
        Assert.True(s.Menus.PauseGUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(s.Music.musicSource.mute);
        // Input is ignored and the timer stands still while paused.
        float timeLeft = s.Menus.TimeFrontImg.GetComponent<Image>().fillAmount;
        Engine.Press(KeyCode.RightArrow);
        // Right stays held through 60 paused frames while the timer fill holds its value.
        Engine.Frames(60);
        Assert.Equal(timeLeft, s.Menus.TimeFrontImg.GetComponent<Image>().fillAmount);
        s.Menus.ResumeGame();
        Engine.Frames(5);
        // Five frames after resuming, the player is at x 3, the pause panel is closed and the
        // music plays again.
        Assert.Equal(3f, s.Player.transform.position.x);
        Assert.False(s.Menus.PauseGUI.activeSelf);
        Assert.True(s.Menus.MainGUI.activeSelf);
        Assert.False(s.Music.musicSource.mute);

        s.Menus.ShowStoreGUI();
        Assert.True(s.Menus.StoreGUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        s.Menus.ResumeGame();
        Assert.False(s.Menus.StoreGUI.activeSelf);

        // The restart puts the bomb count back to 3 and builds a new scene.
        GameManager.Instance.BombVal = 0;
        s.Menus.RestartLevel();
        Engine.Frames(2);
        Assert.Equal(3, GameManager.Instance.BombVal);
        Assert.NotSame(s, GameScene.Current);

        // LoadNextLevel goes to the menu and keeps the score; GoToMenu goes there too and sets the
        // score to 0.
        GameManager.Instance.score = 100;
        GameScene.Current.Menus.LoadNextLevel();
        Engine.Frame();
        Assert.Equal("MenuScene", Engine.LoadedScene);
        Assert.Equal(100, GameManager.Instance.score);
        SceneManager.LoadScene("GameScene");
        Engine.Frames(2);
        GameScene.Current.Menus.GoToMenu();
        Engine.Frame();
        Assert.Equal("MenuScene", Engine.LoadedScene);
        Assert.Equal(0, GameManager.Instance.score);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void WatchVideoAsksTheAdsAndTheHandlerLoadsTheNextLevel()
    {
        GameScene s = Play.Level();
        // Asking for the video does not leave the scene; only the handler unlocks level 2 and
        // loads it.
        s.Menus.SHowRewardedVideoClicked();
        Engine.Frame();
        Assert.Same(s, GameScene.Current);

        s.Menus.AfterRewardedVideoHandller();
        Engine.Frames(2);
        Assert.Equal(2, PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl));
        Assert.Equal(2, GameManager.Instance.CurrentLevel);
        Assert.NotSame(s, GameScene.Current);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void RateDialogShowsEverySeventhFinishUntilDone()
    {
        GameScene s = Play.Level();
        // From a counter of 5, the first finish does not show the dialog and the second shows it
        // and resets the counter to 0.
        PlayerPrefs.SetInt(StaticStrings.PrefsRateDialog, 5);
        s.Menus.EnableLevelFinishButtons();
        Assert.False(s.Menus.RateGUI.activeSelf);
        s.Menus.EnableLevelFinishButtons();
        Assert.True(s.Menus.RateGUI.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(StaticStrings.PrefsRateDialog));
        Engine.Frame();
        Assert.Equal(StaticStrings.RateDialogText, s.Rate.text.GetComponent<Text>().text);

        // LaterShow closes the dialog and leaves the done flag at 0.
        s.Rate.LaterShow();
        Assert.False(s.Menus.RateGUI.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(StaticStrings.PrefsRateWasDone));
        // OpenURL records the address in Application.openedURL, which lets the test read it.
        s.Rate.OpenStore();
        Assert.Equal("market://details?id=com.example.platformer", Application.openedURL);

        // The done flag and the counter are set again so that the finish shows the dialog, and
        // NeverShow then closes it.
        PlayerPrefs.SetInt(StaticStrings.PrefsRateWasDone, 0);
        PlayerPrefs.SetInt(StaticStrings.PrefsRateDialog, 6);
        s.Menus.EnableLevelFinishButtons();
        s.Rate.NeverShow();
        Assert.False(s.Menus.RateGUI.activeSelf);
        // The same counter that showed the dialog before no longer shows it after NeverShow.
        PlayerPrefs.SetInt(StaticStrings.PrefsRateDialog, 6);
        s.Menus.EnableLevelFinishButtons();
        Assert.False(s.Menus.RateGUI.activeSelf);
    }

    [Fact]
    public void ProgressLabelAndMinimapFollowThePlayer()
    {
        GameScene s = Play.Level();
        s.Player.transform.position = new Vector3(30f, GameScene.GroundY, 0f);
        Engine.Frames(2);
        // At x 30 the progress text reads 50 percent, and the player and finish markers on the map
        // sit at 30 and 60.
        Assert.Equal("50%", GameObject.FindGameObjectWithTag("completed").GetComponent<Text>().text);
        Assert.Equal(30f, GameObject.FindGameObjectWithTag("playermap").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(60f, GameObject.FindGameObjectWithTag("finalmap").GetComponent<RectTransform>().anchoredPosition.x);
        s.Player.transform.position = new Vector3(70f, GameScene.GroundY, 0f);
        Engine.Frames(2);
        // At x 70 the progress text is empty.
        Assert.Equal("", GameObject.FindGameObjectWithTag("completed").GetComponent<Text>().text);
    }

    [Fact]
    public void OverlayFadesInSoundsClickAndToastGoes()
    {
        GameScene s = GameScene.Load(1);
        Image fade = s.Fade.GetComponent<Image>();
        Assert.True(fade.enabled);
        // The overlay starts enabled and not fully opaque, and 35 frames later it is switched off.
        Assert.True(fade.color.a < 1f);
        Engine.Frames(35);
        Assert.False(fade.enabled);

        s.Sounds.PlayButtonClick();
        Assert.Equal("click", s.Sounds.ButtonClick.lastPlayed.name);

        s.Toast.SetText("Saved");
        Assert.Equal("Saved", s.Toast.text.GetComponent<Text>().text);
        // Destroy removes the toast, and the object is gone after the next frame.
        s.Toast.Destroy();
        Engine.Frame();
        Assert.Null(GameObject.Find("Toast"));
    }

    [Fact]
    public void PushAndAdsAreSetUpAndGameOverAsksTheAds()
    {
        GameScene s = Play.Level(3);
        // Loading the level registers the push service with the menu's app id and sets a handler
        // for opened notifications.
        Assert.Equal(s.Menus.OneSignalID, OneSignal.appId);
        Assert.NotNull(OneSignal.notificationOpened);
        GameObject ads = GameObject.Find("CustomVungle");
        Assert.NotNull(ads.GetComponent<GleyMobileAds.CustomVungle>());

        s.Player.transform.position = new Vector3(10f, -15f, 0f);
        // A fall to y -15 brings up the timeout panel within 1.6 s.
        Play.Seconds(1.6f);
        Assert.True(s.Menus.TimeoutGUI.activeSelf);
        s.Menus.RestartLevel();
        Engine.Frames(2);
        // The ads object is the same one after the restart, so it outlives the scene reload.
        Assert.Same(ads, GameObject.Find("CustomVungle"));
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void PercentageHelpers()
    {
        // 10 is 20 percent of 50.
        Assert.Equal(10f, GameMenusController.PercentageCalculatorGetPercentOf(20f, 50f));
        // 5 is 25 percent of 20.
        Assert.Equal(25f, GameMenusController.PercentageCalculatorFromTwoValues(5f, 20f));
    }
}
