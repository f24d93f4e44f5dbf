/*
 * Drives whole levels through simulated frames and key presses, and checks what the player,
 * camera, pickups, weapons, hazards and level timer do, read from game state, sprites, sounds and
 * UI. Most tests start through Play.Level and advance time with Engine.Frame, Engine.Frames or
 * Play.Seconds, so each assertion depends on how many frames have run since the previous step.
 * Every test ends by requiring Engine.Exceptions to be zero. Static values the tests change, such
 * as StaticStrings.TimeForLevel, are put back so later tests see the defaults.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void LevelOpensOnGetReadyAndStartGameRunsIt()
    {
        GameScene s = GameScene.Load(1);
        GameMenusController m = s.Menus;
        Assert.True(m.GetReadyGUI.activeSelf);
        Assert.False(m.MainGUI.activeSelf);
        Assert.Equal(StaticStrings.pauseText, m.PauseText.GetComponent<Text>().text);
        Assert.Equal(StaticStrings.levelCompleteText, m.LevelCompleteText.GetComponent<Text>().text);
        GameBackground back = s.Camera.GetComponent<GameBackground>();
        Assert.Same(back.world1[0], back.back1);
        Assert.Equal(200f, GameManager.Instance.mapBoundsMax);
        // 17.2727 is 2 × 5 × 1.72727, an orthographic size of 5 at that aspect, so the camera's
        // half width of 8.6364 is the offset used in the walking test.
        Assert.Equal(17.2727f, GameManager.Instance.cameraWidth, 3);
        // An orthographic projection has m00 = 1 / (size × aspect), which gives the same size 5
        // and aspect 1.72727.
        Assert.Equal(1f / (5f * 1.727272727f), Camera.main.projectionMatrix.m00, 4);

        // Zeroed first so the next assertion shows that starting play sets the bomb count to 3.
        GameManager.Instance.BombVal = 0;
        s.Play();
        Play.Seconds(1.1f);
        Assert.True(m.MainGUI.activeSelf);
        Assert.Equal(3, GameManager.Instance.BombVal);
        // With the default TimeForLevel of 400 this is 398 / 400 = 0.995.
        Assert.Equal(398f / StaticStrings.TimeForLevel, m.TimeFrontImg.GetComponent<Image>().fillAmount, 4);

        // The saved coins are read when the level starts again.
        PlayerPrefs.SetInt(StaticStrings.PrefsCoins, 7);
        m.RestartLevel();
        Engine.Frames(2);
        Assert.Equal(7, GameManager.Instance.coins);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void WalksRunsAndTheCameraFollowsWithParallax()
    {
        GameScene s = Play.Level();
        Rigidbody2D rigid = Play.Body(s.Player);
        Transform first = s.Background.transform.Find("Background1");
        Transform second = s.Background.transform.Find("Background2");
        Engine.Press(KeyCode.RightArrow);
        Engine.Frames(101);
        // 100 physics steps at the slow walk speed of 11.
        Assert.Equal(25f, s.Player.transform.position.x, 2);
        Assert.Equal(25f, Camera.main.transform.position.x, 2);
        // The left bound is set before the frame's physics step.
        Assert.Equal(25f - 0.22f - 8.6364f, GameManager.Instance.mapBoundsMin, 2);
        // Parallax: the background moves by 0.9 of the camera's left-edge position (16.3636 × 0.9
        // ≈ 14.73) and the foreground by 0.5 (≈ 8.18), both in the opposite direction.
        Assert.Equal(-(25f - 8.6364f) * 0.9f, s.Background.transform.position.x, 2);
        Assert.Equal(-(25f - 8.6364f) * 0.5f, s.Foreground.transform.position.x, 2);
        // The first tile has leapfrogged its partner.
        Assert.Equal(second.position.x + 20f - 0.0625f, first.position.x, 3);

        Engine.Press(KeyCode.Z);
        Engine.Frames(2);
        // Holding Z while walking raises the speed from 11 to 18.
        Assert.Equal(18f, rigid.velocity.x);
        Engine.Release(KeyCode.Z);
        Engine.Release(KeyCode.RightArrow);
        Engine.Frames(2);
        // Releasing both keys stops the player at once and shows the first idle sprite.
        Assert.Equal(0f, rigid.velocity.x);
        Assert.Same(s.Controller.idleFrames[0].array[0], Play.PlayerSprite(s));

        // Walking back left does not bring the camera back: the left bound only advances.
        float cameraX = Camera.main.transform.position.x;
        // Passing true walks left, which flips the sprite and gives a velocity of −11.
        s.Controller.StartWalk(true);
        Engine.Frames(20);
        Assert.True(s.Controller.isFlipped());
        Assert.Equal(-11f, rigid.velocity.x);
        Assert.Equal(cameraX, Camera.main.transform.position.x, 3);

        // The camera stops at the main map's end.
        s.Player.transform.position = new Vector3(199f, GameScene.GroundY, 0f);
        Engine.Frame();
        // The camera's x is clamped to mapBoundsMax minus the half width: 200 − 8.6364 ≈ 191.36.
        Assert.Equal(200f - 8.6364f, Camera.main.transform.position.x, 2);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void JumpsHigherWhileHeldAndLandsIdle()
    {
        GameScene s = Play.Level();
        Rigidbody2D rigid = Play.Body(s.Player);
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        // Leaving the ground turns the pending jump into an upward speed of 20 and shows the jump
        // sprite.
        s.TakeOff();
        Assert.Equal(20f, rigid.velocity.y);
        Assert.Same(s.Controller.jumpFrames[0].array[0], Play.PlayerSprite(s));

        // Held: the rise is pushed back to the jump speed; released: no longer.
        rigid.velocity = new Vector2(0f, 10f);
        Engine.Frame();
        Assert.Equal(20f, rigid.velocity.y);
        Engine.Release(KeyCode.Space);
        // This extra frame lets the release register before the velocity is set to 10 again.
        Engine.Frame();
        rigid.velocity = new Vector2(0f, 10f);
        Engine.Frame();
        Assert.Equal(10f, rigid.velocity.y);

        // No jump in the air.
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(10f, rigid.velocity.y);

        s.Land();
        Assert.Same(s.Controller.idleFrames[0].array[0], Play.PlayerSprite(s));
        Engine.Press(KeyCode.RightArrow);
        Engine.Frames(2);
        Assert.Contains(Play.PlayerSprite(s), s.Controller.walkFrames[0].array);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void PickupsCountGrowAndProtect()
    {
        GameScene s = Play.Level();
        // Cloned while the original still exists, so the player can be grown a second time later.
        GameObject secondMushroom = Object.Instantiate(s.Mushroom);
        s.Touch(s.Coins[0]);
        Engine.Frame();
        Assert.Equal(1, GameManager.Instance.coins);
        Assert.Equal(50, GameManager.Instance.score);
        Assert.Null(GameObject.Find("Coin1"));
        Assert.Equal("coin", s.Music.soundsSource.lastPlayed.name);

        s.Touch(s.Diamond);
        // The diamond adds 350 to the 50 from the coin.
        Assert.Equal(400, GameManager.Instance.score);
        Assert.Same(s.Controller.DiamondClip, AudioSource.lastClipAtPoint);

        s.Touch(s.Mushroom);
        // Half a second covers the growth, after which lives are 2 and the scale y is 0.9.
        Play.Seconds(0.5f);
        Assert.Equal(2, s.Controller.GetLifesCount());
        Assert.Equal(0.9f, s.Player.transform.localScale.y);
        s.Touch(secondMushroom);
        Play.Seconds(0.5f);
        Assert.Equal(3, s.Controller.GetLifesCount());
        // At three lives the idle sprite comes from the second idle set.
        Assert.Same(s.Controller.idleFrames[1].array[0], Play.PlayerSprite(s));

        // The star protects from the trap until the star music has played.
        s.Touch(s.Shield);
        s.Touch(s.Trap);
        Assert.Same(s.Music.starClip, s.Music.musicSource.clip);
        Play.Seconds(0.1f);
        // While the star lasts the sprite is tinted.
        Assert.NotEqual(Color.white, s.Player.transform.Find("Sprite").GetComponent<SpriteRenderer>().color);
        // After 9.9 s the trap has still taken no life; by 10.1 s the main music is back, the tint
        // is gone and lives have dropped from 3 to 1.
        Play.Seconds(9.8f);
        Assert.Equal(3, s.Controller.GetLifesCount());
        Play.Seconds(0.2f);
        Assert.Same(s.Music.mainClip, s.Music.musicSource.clip);
        Assert.Equal(1f, s.Player.transform.Find("Sprite").GetComponent<SpriteRenderer>().color.g);
        Assert.Equal(1, s.Controller.GetLifesCount());
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void ShootsTheWayThePlayerFacesAndTheShotBursts()
    {
        GameScene s = Play.Level();
        Engine.Press(KeyCode.Z);
        Engine.Frames(2);
        // With one life the player cannot shoot, so Z creates no bullet.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Engine.Release(KeyCode.Z);
        s.Controller.IncreaseLifeTo(3);
        // Growing to three lives takes effect after the half-second wait, and only then does Z
        // fire.
        Play.Seconds(0.5f);

        Engine.Press(KeyCode.Z);
        Engine.Frames(2);
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        // A shot moves at 25 in the direction the player faces.
        Assert.Equal(25f, Play.Body(bullet).velocity.x);
        Assert.Equal("shot", s.Music.soundsSource.lastPlayed.name);
        // Slowed, it bursts and goes once its particles are done.
        Play.Body(bullet).velocity = new Vector2(10f, 0f);
        Engine.Frame();
        // Once it is slowed below its firing speed the shot turns inactive and invisible, and it
        // is removed about a second later.
        Assert.False(bullet.GetComponent<BulletController>().isActive);
        Assert.Equal(0f, bullet.GetComponent<SpriteRenderer>().color.a);
        Play.Seconds(1.1f);
        Assert.Null(GameObject.Find("Bullet(Clone)"));

        Engine.Release(KeyCode.Z);
        s.Controller.Flip(true);
        Engine.Press(KeyCode.Z);
        Engine.Frames(2);
        bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(-25f, Play.Body(bullet).velocity.x);
        // Off screen it is gone.
        Play.Seconds(0.5f);
        // At 25 per second it travels 12.5 in half a second, more than the 8.64 half width of the
        // screen.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void WeaponButtonsFireCountAndDim()
    {
        GameScene s = Play.Level();
        // Without unlimited weapons each use lowers its counter and its label.
        StaticStrings.UnlimitedWeapons = false;
        s.Weapons.C_btn_Clicked();
        s.Weapons.C_btn_Clicked();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        // Two clicks in a row cost one bomb, taking the count from 3 to 2.
        Assert.Equal(2, GameManager.Instance.BombVal);
        Assert.Equal("2", GameObject.FindGameObjectWithTag("BombVal").GetComponent<Text>().text);
        // The bomb stops after 2 s and explodes a second later.
        Play.Seconds(3.1f);
        Assert.Equal("bombExposionAnimation", GameObject.Find("Boom(Clone)").GetComponent<Animator>().state);
        Assert.Equal("explosion", s.Music.soundsSource.lastPlayed.name);

        s.Weapons.L_btn_Clicke();
        Engine.Frame();
        // The laser appears 4 units ahead of the player and is gone within 1.1 s.
        Assert.Equal(s.Player.transform.position.x + 4f, GameObject.Find("Leaser(Clone)").transform.position.x, 3);
        Assert.Equal("2", GameObject.FindGameObjectWithTag("LeaserVal").GetComponent<Text>().text);
        Play.Seconds(1.1f);
        Assert.Null(GameObject.Find("Leaser(Clone)"));

        GameManager.Instance.FlameVal = 0;
        s.Weapons.F_btn_Clicked();
        Engine.Frame();
        Assert.Null(GameObject.Find("Fire_flame(Clone)"));
        // With a count of 0 no flame is made and the fire button is dimmed to half alpha.
        Assert.Equal(0.5f, GameObject.FindGameObjectWithTag("Fire_Button").GetComponent<Image>().color.a);

        // In the shooting form the counters read "+".
        s.Controller.IncreaseLifeTo(3);
        Play.Seconds(1.5f);
        Assert.Equal("+", GameObject.FindGameObjectWithTag("FlameVal").GetComponent<Text>().text);
        s.Weapons.F_btn_Clicked();
        Engine.Frame();
        // In the three-life form the flame fires even though FlameVal is still 0.
        Assert.NotNull(GameObject.Find("Fire_flame(Clone)"));
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void TrapShrinksABigPlayerThenKillsItAfterTheBlink()
    {
        GameScene s = Play.Level();
        s.Controller.IncreaseLifeTo(2);
        Play.Seconds(0.5f);
        s.Touch(s.Trap);
        Engine.Frames(2);
        // A trap takes a grown player down by one life instead of killing it.
        Assert.Equal(1, s.Controller.GetLifesCount());
        Assert.Equal("playerDecrease", s.Music.soundsSource.lastPlayed.name);
        Play.Seconds(1.5f);
        // Death comes between 1.5 s and 2 s after the hit, and the saved form is then cleared.
        Assert.False(s.Controller.GetDead());
        Play.Seconds(0.5f);
        Assert.True(s.Controller.GetDead());
        Assert.Equal(string.Empty, PlayerPrefs.GetString(StaticStrings.PrefsPlayerState));
        Play.Seconds(3f);
        // Three seconds after death the timeout panel shows the game-over text.
        Assert.True(s.Menus.TimeoutGUI.activeSelf);
        Assert.Equal(StaticStrings.gameOverText, s.Menus.TimeoutText.GetComponent<Text>().text);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void FallingBelowTheMapKills()
    {
        GameScene s = Play.Level();
        // y = −14.5 is below the map, so the very next frame kills the player and hides the main
        // HUD.
        s.Player.transform.position = new Vector3(10f, -14.5f, 0f);
        Engine.Frame();
        Assert.True(s.Controller.GetDead());
        Assert.False(s.Menus.MainGUI.activeSelf);
        Play.Seconds(1.6f);
        Assert.True(s.Menus.TimeoutGUI.activeSelf);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void TimerHurriesUpThenTimesOut()
    {
        // A 51-second level brings on the hurry-up panel within about a second and runs out about
        // 30 seconds in.
        StaticStrings.TimeForLevel = 51;
        try
        {
            GameScene s = Play.Level();
            Play.Seconds(1.05f);
            Assert.True(s.Menus.HurryUpGUI.activeSelf);
            Assert.Equal("runningTime", s.Music.soundsSource.lastPlayed.name);
            Play.Seconds(5f);
            Assert.False(s.Menus.HurryUpGUI.activeSelf);
            Play.Seconds(24f);
            Assert.True(s.Controller.GetDead());
            Assert.True(s.Menus.TimeoutGUI.activeSelf);
            Assert.Equal(StaticStrings.timeoutText, s.Menus.TimeoutText.GetComponent<Text>().text);
            // Timing out freezes the game by setting the time scale to 0.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0, Engine.Exceptions);
        }
        finally
        {
            // TimeForLevel is static, so it is put back to 400 even when an assertion fails.
            StaticStrings.TimeForLevel = 400;
        }
    }
}
