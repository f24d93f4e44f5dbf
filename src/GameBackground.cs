/*
 * Holds the two background sprites, back1 and back2, that BackgroundSpriteMove instances read
 * every frame. Start picks them from GameManager.CurrentLevel, and other code can switch them for
 * bonus areas and restore them later. Each level sprite array is read at indexes 0 and 1, the
 * first for back1 and the second for back2.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour
{
    public Sprite[] world1, world2, world3, world4,castle,bonus1,bonus2,bonus3;

    [HideInInspector]
    public Sprite back1;
    [HideInInspector]
    public Sprite back2;
    private Sprite normalBack1;
    private Sprite normalBack2;


    void Start()
    {
        // The castle check comes first, so every tenth level uses castle sprites: level 35 gets
        // world2, level 40 gets castle. Above 80 no branch matches and back1 and back2 are left
        // unchanged.
        if (GameManager.Instance.CurrentLevel % 10 == 0)
        {
            back1 = castle[0];
            back2 = castle[1];
        }
        else if (GameManager.Instance.CurrentLevel <= 20)
        {
            back1 = world1[0];
            back2 = world1[1];
        }
        else if (GameManager.Instance.CurrentLevel > 20 && GameManager.Instance.CurrentLevel <= 40)
        {
            back1 = world2[0];
            back2 = world2[1];
        }
        else if (GameManager.Instance.CurrentLevel > 40 && GameManager.Instance.CurrentLevel <= 60)
        {
            back1 = world3[0];
            back2 = world3[1];
        }
        else if (GameManager.Instance.CurrentLevel > 60 && GameManager.Instance.CurrentLevel <= 80)
        {
            back1 = world4[0];
            back2 = world4[1];
        }
        normalBack1 = back1;
        normalBack2 = back2;
       
    }

    public void setBonusBackground(Enums.BonusLevelType type)
    {
        // The current sprites are saved before the switch so resetBackground can return to them; a
        // second call without a reset in between saves the bonus sprites instead. Water reads
        // bonus3 and Clouds reads bonus2, and any other type leaves the sprites as they are.
        normalBack1 = back1;
        normalBack2 = back2;
        if (type == Enums.BonusLevelType.Normal)
        {
            back1 = bonus1[0];
            back2 = bonus1[1];
        }
        else if (type == Enums.BonusLevelType.Water)
        {
            back1 = bonus3[0];
            back2 = bonus3[1];
        }
        else if (type == Enums.BonusLevelType.Clouds)
        {
            back1 = bonus2[0];
            back2 = bonus2[1];
        }
    }

    public void resetBackground()
    {
        back1 = normalBack1;
        back2 = normalBack2;
    }

    void Update(){    
    }
    public Sprite[] GetSprites()
    {
        // Returns a new two-element array in the same order that SetSprites reads back.
        return new Sprite[2] { back1, back2 };
    }

    public void SetSprites(Sprite[] backs)
    {
        back1 = backs[0];
        back2 = backs[1];
    }

}
