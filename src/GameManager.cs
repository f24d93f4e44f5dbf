/*
 * Holds game-wide state as a single lazily created object that any code reaches through Instance:
 * map bounds, player and GUI references, a checkpoint snapshot, score, coins, current level and
 * the three weapon counts. It is not a MonoBehaviour, so it is not attached to any scene object,
 * and it keeps its values until they are overwritten. Reset returns only some of these fields to
 * their starting values.
 */
using UnityEngine;

public class GameManager
{
    public float mapBoundsMin = 0.0f;
    public float mapBoundsMax;
    public float bonusMapPosition;
    public float mapWidth;
    public float cameraWidth;

    public GameObject player;
    public GameObject GameGUICanvas;

    public PlayerController playerController;
    public Enums.BonusLevelType BonusLevelType;
    public Vector2 bonusFallPosition;
    public Vector2 bonusSpawnPosition;
    public Vector2 bonusCloudsSpawn;

    public GameMenusController gameMenusController;

    public bool gameStarted = false;
    public GameObject loadingGUIMenu;
    public Sprite menusBackSprite;

    //gui for game
    public GameObject gameCoinsObject;
    public GameObject storeCoinsObject;

    //Checkpoin
    public GameMusicManager MusicManager;

    public bool checkpointReached = false;
    public Vector2 checkpointPosition;
    public float checkpointMaxMapBounds;
    public float checkpointMinMapBounds;
    public bool checkpointExitedBonus;
    public bool checkpointIsSwimming;
    public float checkpointMovementVelocity;
    public Sprite[] checkpointBackgroundSprites;

    public int coinsCheckpoint;
    public int scoreCheckpoint;
    public AudioClip audioClipCheckpoint;



    public int maxScore;

    public int score;
    public int coins;
    public int CurrentLevel = 1;

    public GameObject IAPControl;




    public bool canSlideWorlds = true;

    public bool firstStart = true;

    /// <summary>
    /// The private constructor leaves Instance as the only way to get an object.
    /// </summary>
    private GameManager() { }

    private static GameManager instance;
    /// <summary>
    /// The fire buttons read these counts, and a value below 1 blocks that weapon unless unlimited
    /// weapons are enabled.
    /// </summary>
    public int LeaserVal = 1;
    public int BombVal = 1;
    public int FlameVal = 1;

    /// <summary>
    /// Clears the start flag, the left map bound, the score and the checkpoint flag, and refills
    /// each weapon count from its StaticStrings default (3). Coins, the saved checkpoint data and
    /// the other fields keep their values.
    /// </summary>
    public void Reset()
    {
        gameStarted = false;
        mapBoundsMin = 0.0f;
        score = 0;
        checkpointReached = false;

        LeaserVal = StaticStrings.Leaser_DefaultVal;
        BombVal = StaticStrings.Bombr_DefaultVal;
        FlameVal = StaticStrings.Flame_DefaultVal;
    }

    /// <summary>
    /// The object is built on the first access, and every later access returns that same object.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }
   
}
