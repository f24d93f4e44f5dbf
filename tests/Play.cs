using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a level as a user would: the scene loads, the player stands on the ground and the Get Ready
/// button is clicked.
/// </summary>
public static class Play
{
    public static GameScene Level(int level = 1)
    {
        GameScene s = GameScene.Load(level);
        s.Land();
        s.Play();
        Engine.Frame();
        return s;
    }

    public static void Seconds(float seconds)
    {
        Engine.Frames((int)Math.Ceiling(seconds / Engine.FrameTime));
    }

    public static Rigidbody2D Body(GameObject go)
    {
        return go.GetComponent<Rigidbody2D>();
    }

    public static Sprite PlayerSprite(GameScene s)
    {
        return s.Player.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite;
    }
}
