/*
 * Checks rules that depend on the level number or saved preferences: which background set a level
 * gets, when a saved player form is applied on restart, how the score and coin bars fill, and what
 * happens when the player touches an enemy set to die at once. Restarting replaces the scene, so
 * later checks read GameScene.Current.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    [Fact]
    public void BackgroundFollowsTheLevelWithTheCastleEveryTenth()
    {
        // Level 10 uses the castle background, while level 25 uses both tiles of the second world.
        GameBackground back = GameScene.Load(10).Camera.GetComponent<GameBackground>();
        Assert.Same(back.castle[0], back.back1);
        back = GameScene.Load(25).Camera.GetComponent<GameBackground>();
        Assert.Same(back.world2[0], back.back1);
        Assert.Same(back.world2[1], back.back2);
    }

    [Fact]
    public void SavedFormCarriesOnlyIntoTheNextLevel()
    {
        GameScene s = GameScene.Load(1);
        // With CurrentLevel 3 the saved form is ignored and the player starts with one life; with
        // CurrentLevel 2 it is applied, giving two lives and a scale y of 0.9.
        PlayerPrefs.SetString(StaticStrings.PrefsPlayerState, "2;1");
        GameManager.Instance.CurrentLevel = 3;
        s.Menus.RestartLevel();
        Engine.Frames(2);
        Assert.Equal(1, GameScene.Current.Controller.GetLifesCount());

        GameManager.Instance.CurrentLevel = 2;
        GameScene.Current.Menus.RestartLevel();
        Engine.Frames(2);
        Assert.Equal(2, GameScene.Current.Controller.GetLifesCount());
        Assert.Equal(0.9f, GameScene.Current.Player.transform.localScale.y);
    }

    [Fact]
    public void ScoreBarMeasuresAgainstTheBestFrom2000AndTheCoinBarClamps()
    {
        GameScene s = Play.Level();
        Image scoreBar = s.Menus.ScoreFrontImg.GetComponent<Image>();
        s.Menus.UpdateScoreText(1000, true);
        // With no stored best the bar measures against 2000, so 1000 fills half; once level 1's
        // best is stored as 4000, the same 1000 fills a quarter.
        Assert.Equal(0.5f, scoreBar.fillAmount);
        PlayerPrefs.SetInt(StaticStrings.PrefsPoints + 1, 4000);
        s.Menus.UpdateScoreText(0);
        Assert.Equal(0.25f, scoreBar.fillAmount);

        s.Menus.UpdateCoinsText(100, true);
        // 100 coins fill 0.2, so 500 fill the bar; adding 450 gives 550 and the fill stays at 1.
        Assert.Equal(0.2f, s.Menus.coinsFrontImg.GetComponent<Image>().fillAmount);
        s.Menus.UpdateCoinsText(450);
        Assert.Equal(550, GameManager.Instance.coins);
        Assert.Equal(1f, s.Menus.coinsFrontImg.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void EnemyThatDiesAtOnceIsRemovedOnContact()
    {
        GameScene s = Play.Level();
        s.Enemy.decreaseLifeWhenCollidedWithPlayer = true;
        s.Enemy.DestroyImmediatelyAfterDie = true;
        // Placed 0.9 to the left of the enemy, so the contact comes from the side and kills both
        // the enemy, which is removed, and the player.
        s.Player.transform.position = s.Enemy.transform.position + new Vector3(-0.9f, 0f, 0f);
        s.Touch(s.Enemy.gameObject);
        Assert.True(s.Enemy.isDead());
        Assert.Null(GameObject.Find("Enemy"));
        Assert.True(s.Controller.GetDead());
        Assert.Equal(0, Engine.Exceptions);
    }
}
