/*
 * Runs a level from the command line by driving the engine frame by frame and doing the contact
 * reports that physics would. Main boots StartScene until it requests MenuScene, then loads
 * GameScene and reaches it through GameScene.Current. It walks right over the coins, jumps and
 * runs to the finish flag, then waits for the finish panel, calling Land, TakeOff and Touch where
 * contacts happen. It prints Describe after each step and returns an exit code from the engine's
 * exception count.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start. It does the engine's part: boots as the first scene does, plays the menu's part when
/// MenuScene is requested, then plays the level as a user would, printing what the game shows after
/// each step. The first argument is the level to play (1 by default).
/// </summary>
public static class Program
{
    /// <summary>
    /// The boot scene: one object with LoadGame, its try-again button and its text.
    /// </summary>
    public static void BuildBoot()
    {
        LoadGame load = new GameObject("LoadGame").AddComponent<LoadGame>();
        load.TryAgainBtn = new GameObject("TryAgainBtn");
        load.TryAgainBtn.transform.SetParent(load.transform);
        load.JustTxt = new GameObject("JustTxt");
        load.JustTxt.transform.SetParent(load.transform);
        load.JustTxt.AddComponent<Text>();
    }

    public static int Main(string[] args)
    {
        // int.Parse throws FormatException on a first argument that is not a whole number.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        GameScene.Register();
        Engine.AddScene("StartScene", BuildBoot);
        SceneManager.LoadScene("StartScene");
        // Waits at most 10 frames for the boot scene to request MenuScene. If it never does, the
        // line below prints whichever scene is loaded.
        for (int i = 0; i < 10 && Engine.LoadedScene != "MenuScene"; i++)
        {
            Engine.Frame();
        }
        Console.WriteLine("boot: the start scene requested " + Engine.LoadedScene + ", all levels shown: " + StaticStrings.ShowAllLevels);

        GameManager.Instance.CurrentLevel = level;
        SceneManager.LoadScene("GameScene");
        Engine.Frames(2);
        GameScene s = GameScene.Current;
        // Land runs before the first report, so the feet are on the ground when the game starts.
        s.Land();
        Console.WriteLine("level start: " + s.Describe());

        s.Play();
        Engine.Frame();
        Console.WriteLine("StartGame clicked: " + s.Describe());

        Engine.Press(KeyCode.RightArrow);
        // The right arrow stays held for 60 frames. From the frame in which the player's x reaches
        // a coin, that coin is touched every following frame while it is still non-null.
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            foreach (GameObject coin in s.Coins)
            {
                if (coin != null && s.Player.transform.position.x >= coin.transform.position.x)
                {
                    s.Touch(coin);
                }
            }
        }
        Console.WriteLine("walked right over the coins: " + s.Describe());

        Engine.Press(KeyCode.Space);
        Engine.Frame();
        s.TakeOff();
        Engine.Frames(10);
        Console.WriteLine("jumping: " + s.Describe());
        Engine.Release(KeyCode.Space);
        Engine.Frames(5);
        s.Land();
        Engine.Frame();
        Console.WriteLine("landed: " + s.Describe());

        // Runs for at most 1000 frames, stopping once x reaches 59.5, half a unit before the flag
        // at x 60.
        for (int i = 0; i < 1000 && s.Player.transform.position.x < s.FinishFlag.transform.position.x - 0.5f; i++)
        {
            Engine.Frame();
        }
        s.Touch(s.FinishFlag);
        Engine.Release(KeyCode.RightArrow);
        Engine.Frame();
        Console.WriteLine("touched the finish flag: " + s.Describe() + " | flag bonus " + GameObject.Find("FinishScoreText").GetComponent<Text>().text);

        Button restart = s.Menus.levelCompleteRestartButton.GetComponent<Button>();
        // Waits at most 1000 frames for the restart button to turn interactable.
        for (int i = 0; i < 1000 && !restart.interactable; i++)
        {
            Engine.Frame();
        }
        int stars = Array.FindAll(s.Menus.LevelFinishStars, star => star.GetComponent<Image>().sprite == s.Menus.StarEnabledSprite).Length;
        Console.WriteLine("finish panel: " + s.Describe());
        Console.WriteLine("finish texts: " + s.Menus.LevelCompleteText.GetComponent<Text>().text
            + " | " + s.Menus.ScoreLevelFinishText.GetComponent<Text>().text.Replace("\n", " ")
            + " | " + s.Menus.HighscoreText.GetComponent<Text>().text
            + " | stars lit " + (stars + 1) + " of " + s.Menus.LevelFinishStars.Length
            + " | exceptions " + Engine.Exceptions);
        // Returns 0 only when the engine counted no exceptions.
        return Engine.Exceptions == 0 ? 0 : 1;
    }
}
