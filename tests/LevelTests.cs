/*
 * Drives whole levels through scripted frames and checks gameplay, bonus rooms, checkpoints and
 * level finishing. Each test builds a scene with Play.Level, moves the player by setting its
 * position and body velocity, and feeds contacts through Touch and Leave. Key presses are read
 * only in the frame after Press, so a Press must be followed by Engine.Frame before the effect can
 * be asserted. Scene loads are applied at the end of a frame, so frames must run before
 * GameScene.Current holds the new scene. Every test ends by asserting that Engine counted no
 * exceptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Puts the player 0.8 above the enemy and gives it a downward speed of 5 before the contact,
    /// so the touch is read as a fall onto the enemy rather than a side hit.
    /// </summary>
    private static void FallOnto(GameScene s, Component enemy)
    {
        s.Player.transform.position = enemy.transform.position + new Vector3(0f, 0.8f, 0f);
        Play.Body(s.Player).velocity = new Vector2(0f, -5f);
        s.Touch(enemy.gameObject);
    }

    [Fact]
    public void StompAndShotsKillEnemiesAndASideTouchHurts()
    {
        GameScene s = Play.Level();
        EnemyControllerBase shot = Object.Instantiate(s.Enemy);
        EnemyControllerBase side = Object.Instantiate(s.Enemy);
        Engine.Frame();
        // After one frame the enemy walks left at speed 3.
        Assert.Equal(-3f, Play.Body(s.Enemy.gameObject).velocity.x);

        FallOnto(s, s.Enemy);
        Assert.True(s.Enemy.isDead());
        Assert.True(s.Enemy.transform.localScale.y < 0f);
        // A stomp kills the enemy, flips it upside down through a negative y scale, and bounces
        // the player up at 20.
        Assert.Equal(20f, Play.Body(s.Player).velocity.y);
        Play.Seconds(1.1f);
        // Copies made by Instantiate are named with a (Clone) suffix, as the Bubble lookup
        // elsewhere relies on, so this Find checks only the stomped original, which is gone 1.1 s
        // after the stomp.
        Assert.Null(GameObject.Find("Enemy"));

        GameObject bullet = Object.Instantiate(s.Controller.BulletPrefab, s.Player.transform.position, new Quaternion());
        Engine.Frame();
        // The bullet's collider is delivered by SendMessage, which kills the enemy and switches
        // the bullet off.
        shot.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(bullet.GetComponent<Collider2D>()));
        Assert.True(shot.isDead());
        Assert.False(bullet.GetComponent<BulletController>().isActive);

        // A big player hit from the side shrinks and, while protected, can land on an enemy that
        // stomping does not kill; once protection ends the next touch kills.
        s.Controller.IncreaseLifeTo(2);
        // The half-second wait and Land put the player on the ground before the side touch, so the
        // contact counts as a side hit and not a fall.
        Play.Seconds(0.5f);
        s.Land();
        // 0.9 to the left at the same height makes the contact a side hit.
        s.Player.transform.position = side.transform.position + new Vector3(-0.9f, 0f, 0f);
        s.Touch(side.gameObject);
        // Two lives drop to one, and the player shrinks instead of dying.
        Assert.Equal(1, s.Controller.GetLifesCount());
        Play.Seconds(0.5f);
        side.isKillableByStomp = false;
        // Within the protection that follows a hit, a fall onto an enemy that cannot be stomped
        // does not kill the player.
        FallOnto(s, side);
        Assert.False(s.Controller.GetDead());
        // 1.5 s more ends the protection, so the next side touch kills the player and leaves the
        // enemy alive.
        Play.Seconds(1.5f);
        s.Land();
        s.Touch(side.gameObject);
        Assert.False(side.isDead());
        Assert.True(s.Controller.GetDead());
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void ShellStopsIsKickedWalksAgainAndDiesToTheStar()
    {
        GameScene s = Play.Level();
        EnemyControllerBase shell = s.Shell;
        FallOnto(s, shell);
        // A stomp stops the shell in place without killing it.
        Engine.Frame();
        Assert.True(shell.isPaused());
        Assert.False(shell.isDead());
        Assert.Equal(0f, Play.Body(shell.gameObject).velocity.x);
        // Protected for a moment: one touch takes one life.
        s.Touch(shell.gameObject);
        Assert.False(shell.GetSliding());

        // After 0.6 s on the ground, a touch from 0.9 to the left kicks the shell, which slides
        // right at 15 and does not hurt the player.
        Play.Seconds(0.6f);
        s.Land();
        s.Player.transform.position = shell.transform.position + new Vector3(-0.9f, 0f, 0f);
        s.Touch(shell.gameObject);
        Engine.Frame();
        Assert.True(shell.GetSliding());
        Assert.Equal(15f, Play.Body(shell.gameObject).velocity.x);
        Assert.False(s.Controller.GetDead());

        // A stomp on the sliding shell stops it again, and 2.1 s later it walks at speed 3.
        FallOnto(s, shell);
        Engine.Frame();
        Assert.True(shell.isPaused());
        Assert.Equal(0f, Play.Body(shell.gameObject).velocity.x);
        Play.Seconds(2.1f);
        Assert.Equal(3f, Play.Body(shell.gameObject).velocity.x);

        // The player picks up the star, which lets a plain touch kill the shell with no harm to
        // the player.
        s.Touch(s.Shield);
        s.Land();
        s.Touch(shell.gameObject);
        Assert.True(shell.isDead());
        Assert.False(s.Controller.GetDead());
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void PipeLeadsIntoTheWaterBonusAndBackOut()
    {
        GameScene s = Play.Level();
        GameBackground back = s.Camera.GetComponent<GameBackground>();
        // The player stands at x 70 on the pipe entrance, and one frame with Down held starts the
        // pipe entry.
        s.Player.transform.position = new Vector3(70f, GameScene.GroundY, 0f);
        s.Touch(s.BonusEnter);
        Engine.Press(KeyCode.DownArrow);
        Engine.Frame();
        Engine.Release(KeyCode.DownArrow);
        Assert.Equal("enterPipe", s.Music.soundsSource.lastPlayed.name);
        Play.Seconds(0.74f);
        s.Leave(s.BonusEnter);
        // 0.74 s later the player has sunk 2 below the ground; the check is to one decimal.
        Assert.Equal(GameScene.GroundY - 2f, s.Player.transform.position.y, 1);
        Play.Seconds(0.8f);
        // The player then comes out at (210, 2) in the bonus room, whose bounds are 202 to 260 and
        // which switches to the water music and background.
        Assert.Equal(new Vector3(210f, 2f, 0f), s.Player.transform.position);
        Assert.Equal(202f, GameManager.Instance.mapBoundsMin);
        Assert.Equal(260f, GameManager.Instance.mapBoundsMax);
        Assert.Same(s.Music.waterClip, s.Music.GetAudioClip());
        Assert.Same(back.bonus3[0], back.back1);

        // In water every press swims up, in the air too, and leaves a bubble.
        for (int i = 0; i < 2; i++)
        {
            // Resetting the fall speed to 2 before each press shows that each press sets the rise
            // to 17 and adds nothing to the last one.
            Play.Body(s.Player).velocity = new Vector2(0f, -2f);
            Engine.Press(KeyCode.Space);
            Engine.Frame();
            Assert.Equal(17f, Play.Body(s.Player).velocity.y);
            // The release and the extra frame end the key-down, so the next Press is read as a new
            // press.
            Engine.Release(KeyCode.Space);
            Engine.Frame();
        }
        Assert.Equal("jumpWater", s.Music.soundsSource.lastPlayed.name);
        Assert.NotNull(GameObject.Find("Bubble(Clone)"));

        // Run does not speed up swimming, and letting go of it keeps the swimming speed.
        s.Land();
        // Right and Z are pressed together, then Z is released before Right; the speed stays at
        // the slow swimming speed either way.
        Engine.Press(KeyCode.RightArrow);
        Engine.Press(KeyCode.Z);
        Engine.Frame();
        Engine.Release(KeyCode.Z);
        Engine.Frame();
        Engine.Release(KeyCode.RightArrow);
        Assert.Equal(s.Controller.moveVelocitySwimSlow, Play.Body(s.Player).velocity.x);
        Engine.Frame();

        // At x 240 on the bonus exit, Down again starts the way out.
        s.Player.transform.position = new Vector3(240f, GameScene.GroundY, 0f);
        s.Touch(s.BonusExit);
        Engine.Press(KeyCode.DownArrow);
        Engine.Frame();
        Play.Seconds(1.6f);
        // Out at the spawn position, rising from 4 below it.
        Assert.Equal(120f, s.Player.transform.position.x);
        // 1.6 s later the player is back at x 120, still more than 3 below the ground as it rises.
        Assert.True(s.Player.transform.position.y < GameScene.GroundY - 3f);
        // Back in the main map, whose left bound advances to the player again.
        Assert.Equal(120f - 8.6364f, GameManager.Instance.mapBoundsMin, 2);
        Assert.Equal(200f, GameManager.Instance.mapBoundsMax);
        Assert.Same(s.Music.mainClip, s.Music.GetAudioClip());
        Assert.Same(back.world1[0], back.back1);
        Play.Seconds(1.6f);
        // After another 1.6 s the player rests 0.04 above GroundY, checked to three decimals.
        Assert.Equal(GameScene.GroundY + 0.04f, s.Player.transform.position.y, 3);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void BalloonRidesToTheCloudsAndTheCloudsExitReturns()
    {
        GameScene s = Play.Level();
        // The bonus type is set before the balloon is touched, and this value sends the ride to
        // the clouds.
        GameManager.Instance.BonusLevelType = Enums.BonusLevelType.Clouds;
        s.Touch(s.BonusBaloon);
        Assert.Equal("baloon", s.Music.soundsSource.lastPlayed.name);
        Play.Seconds(1f);
        Assert.True(s.BonusBaloon.transform.position.y > -3f);
        Play.Seconds(1.1f);
        // About 2.1 s after the touch the player stands at (210, 2) with a dynamic body again, and
        // the clouds music and background are in use.
        Assert.Equal(new Vector3(210f, 2f, 0f), s.Player.transform.position);
        Assert.Equal(RigidbodyType2D.Dynamic, Play.Body(s.Player).bodyType);
        Assert.Same(s.Music.cloudsClip, s.Music.GetAudioClip());
        Assert.Same(s.Camera.GetComponent<GameBackground>().bonus2[0], s.Camera.GetComponent<GameBackground>().back1);

        s.Touch(s.BonusCloudsExit);
        // The clouds exit puts the player at x 150 on the ground in the main map, with the right
        // bound at 200 and the main music.
        Assert.Equal(new Vector3(150f, GameScene.GroundY, 0f), s.Player.transform.position);
        Assert.Equal(200f, GameManager.Instance.mapBoundsMax);
        Assert.Same(s.Music.mainClip, s.Music.GetAudioClip());
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void RestartAfterDeathResumesFromTheCheckpoint()
    {
        GameScene s = Play.Level();
        s.Touch(s.Coins[0]);
        s.Player.transform.position = new Vector3(50f, GameScene.GroundY, 0f);
        Engine.Frame();
        s.Music.PlayWaterMusic();
        // Touched under the star: the checkpoint keeps the music that the star interrupted.
        s.Touch(s.Shield);
        s.Touch(s.Checkpoint);
        float boundsMin = GameManager.Instance.mapBoundsMin;
        // The checkpoint stores the one coin collected so far.
        Assert.Equal(1, PlayerPrefs.GetInt(StaticStrings.PrefsCoins));
        s.Touch(s.Coins[1]);
        // Dropping the player to y -15 brings the timeout panel up within 1.6 s.
        s.Player.transform.position = new Vector3(55f, -15f, 0f);
        Play.Seconds(1.6f);
        Assert.True(s.Menus.TimeoutGUI.activeSelf);

        s.Menus.RestartLevel();
        Engine.Frames(2);
        s = GameScene.Current;
        Assert.Equal(new Vector3(50f, GameScene.GroundY, 0f), s.Player.transform.position);
        // After the restart the score is 300 and only the coin stored by the checkpoint counts;
        // the coin taken after it is lost.
        Assert.Equal(300, GameManager.Instance.score);
        Assert.Equal(1, GameManager.Instance.coins);
        Assert.Equal(boundsMin, GameManager.Instance.mapBoundsMin);
        Assert.Equal("water", s.Music.musicSource.clip.name);
        // On the Get Ready panel the game has not started: going to the background does not pause.
        s.Menus.gameObject.SendMessage("OnApplicationPause", true);
        Assert.False(s.Menus.PauseGUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void FlagFinishesTheLevelSavesItAndCarriesTheForm()
    {
        GameScene s = Play.Level();
        s.Controller.IncreaseLifeTo(3);
        s.Touch(s.Coins[0]);
        s.Touch(s.Coins[1]);
        Play.Seconds(0.5f);
        // Caught high on the pole: 2500.
        s.Player.transform.position = new Vector3(59f, GameScene.GroundY + 2.5f, 0f);
        s.Touch(s.FinishFlag);
        // 2600 is the 2500 flag award plus the 100 earned before the catch.
        Assert.Equal(2600, GameManager.Instance.score);
        Assert.Equal("2500", GameObject.Find("FinishScoreText").GetComponent<Text>().text);
        Assert.True(s.Music.musicSource.mute);
        Play.Seconds(1.1f);
        // After 1.1 s the player has slid down the pole to about -6.92 and stays at x 59.
        Assert.Equal(-6.92f, s.Player.transform.position.y, 2);
        Assert.Equal(59f, s.Player.transform.position.x);
        Play.Seconds(1.1f);
        Assert.True(s.Menus.LevelFinishGUI.activeSelf);
        // The finish panel stops time by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Play.Seconds(3f);
        Assert.Equal("Score:\n2600", s.Menus.ScoreLevelFinishText.GetComponent<Text>().text);
        Assert.Equal(StaticStrings.newHighscoreText, s.Menus.HighscoreText.GetComponent<Text>().text);
        Assert.Same(s.Menus.StarEnabledSprite, s.Menus.LevelFinishStars[2].GetComponent<Image>().sprite);
        Assert.True(s.Menus.levelCompleteNextLevelButton.GetComponent<Button>().interactable);
        // The results are stored per level: points and stars under keys ending in the level number
        // 1, level 2 unlocked, and the coins.
        Assert.Equal(2600, PlayerPrefs.GetInt(StaticStrings.PrefsPoints + 1));
        Assert.Equal(3, PlayerPrefs.GetInt(StaticStrings.PrefsStars + 1));
        Assert.Equal(2, PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl));
        Assert.Equal(1, PlayerPrefs.GetInt(StaticStrings.PrefsUnlockedLevels + 2));
        Assert.Equal(2, PlayerPrefs.GetInt(StaticStrings.PrefsCoins));
        Assert.Equal("3;1", PlayerPrefs.GetString(StaticStrings.PrefsPlayerState));

        GameManager.Instance.CurrentLevel = 2;
        SceneManager.LoadScene("GameScene");
        Engine.Frames(2);
        Assert.Equal(3, GameScene.Current.Controller.GetLifesCount());
        // The next level starts with the three lives and the y scale of 0.9 carried over from the
        // finished one.
        Assert.Equal(0.9f, GameScene.Current.Player.transform.localScale.y);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void LastLevelFinishesTheGameWithoutBeatingTheHighscore()
    {
        GameScene s = Play.Level(StaticStrings.LevelsCount);
        // A stored best of 5000 for the last level is above the 2000 this run earns, so the
        // highscore text shows 5000.
        PlayerPrefs.SetInt(StaticStrings.PrefsPoints + StaticStrings.LevelsCount, 5000);
        GameManager.Instance.maxScore = 10000;
        s.Player.transform.position = new Vector3(59f, GameScene.GroundY, 0f);
        s.Touch(s.FinishFlag);
        Play.Seconds(6f);
        GameMenusController m = s.Menus;
        Assert.Equal(2000, GameManager.Instance.score);
        Assert.Equal(StaticStrings.gameFinishedText, m.LevelCompleteText.GetComponent<Text>().text);
        Assert.False(m.levelCompleteNextLevelButton.activeSelf);
        // With the next-level button hidden, the restart and menu buttons sit at x -60 and 60.
        Assert.Equal(-60f, m.levelCompleteRestartButton.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(60f, m.levelCompleteMenuButton.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(StaticStrings.highscoreText + " 5000", m.HighscoreText.GetComponent<Text>().text);
        Assert.NotSame(m.StarEnabledSprite, m.LevelFinishStars[1].GetComponent<Image>().sprite);
        // The stars and the unlocked level stay at 0 for the last level.
        Assert.Equal(0, PlayerPrefs.GetInt(StaticStrings.PrefsStars + StaticStrings.LevelsCount));
        Assert.Equal(0, PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl));
        Assert.Equal(0, Engine.Exceptions);
    }
}
