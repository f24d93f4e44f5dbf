/*
 * Runs a 2D platformer player: it reads arrow, Space and Z keys, moves a Rigidbody2D, draws sprite
 * frames, tracks a health level from 1 to 3, runs the level timer and handles pipes, bonus areas,
 * the balloon and the level-end flag. Input methods such as StartWalk, Jump, Shot and Squat only
 * set flags and velocities. FixedUpdate then enforces walking speed, extra fall gravity and the
 * camera's left bound every physics step. The public Trigger* methods are passed colliders and
 * update pickups, enemies, ground contact and bonus flags. State shared with other scripts goes
 * through GameManager.Instance and PlayerPrefs. Timed steps are chained by method name through
 * Invoke and iTween "oncomplete", so renaming those methods breaks the chains.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// UI marker whose anchoredPosition copies the player's local position every frame in Update.
    /// When it is unassigned, Update looks it up by the "playermap" tag.
    /// </summary>
    public GameObject Playermap;
    /// <summary>
    /// Wraps a Sprite[] so the Inspector can edit nested arrays. In each frame field, the outer
    /// index is playerColor (0 or 1) and the inner index is the frame number.
    /// </summary>
    [System.Serializable]
    public class ArraySprite2D
    {
        public Sprite[] array;
    }
    /// <summary>
    /// Each of these sets is read as frames[playerColor].array[i]. Once playerColor reaches 1 they
    /// need two rows. walkFrames[0] needs at least two sprites, because the walk cycle takes the
    /// frame count minus one as a modulo.
    /// </summary>
    [HeaderAttribute("ANIMATION FRAMES")]
    public ArraySprite2D[] idleFrames;
    public ArraySprite2D[] jumpFrames;
    public ArraySprite2D[] squatFrames;
    public ArraySprite2D[] shotFrames;
    public ArraySprite2D[] dieFrames;
    public ArraySprite2D[] walkFrames;
    public ArraySprite2D[] swimFrames;

    [SpaceAttribute(20)]
    [HeaderAttribute("PLAYER CONFIGURATION")]
    public float animationSpeedSlow = 0.15f;
    public float animationSpeedFast = 0.05f;
    public float moveVelocitySlow = 11f;
    public float moveVelocityFast = 18f;
    public float moveVelocitySwimSlow = 5f;
    public float moveVelocitySwimFast = 8f;
    /// <summary>
    /// Delay for each of the five flicker steps in GrowAnimation. With 0.06 s, a grow or shrink
    /// takes about 0.3 s.
    /// </summary>
    public float growAnimationDelay = 0.06f;
    [HideInInspector]
    public bool canShotNow = true;
    /// <summary>
    /// Upward velocity set by Jump and JumpEnemy. IncreaseJump keeps re-applying it while Space is
    /// held.
    /// </summary>
    private float jumpDistance = 20f;
    private float jumpDistanceSwim = 17f;
    /// <summary>
    /// 1 means small, 2 big, and 3 big with shooting and the second colour row. Die sets it to 0,
    /// and LevelFinished saves it to PlayerPrefs.
    /// </summary>
    private int lifes = 1;
    /// <summary>
    /// The root scale sizes the collider, and the Sprite child gets its own scale. Small versus big
    /// is switched by assigning both pairs together.
    /// </summary>
    private Vector3 smallScale = new Vector3(0.9f, 0.55f, 1f);
    private Vector3 bigScale = new Vector3(0.9f, 0.9f, 1f);
    private Vector3 smallSpriteScale = new Vector3(0.8f, 1f, 1f);
    private Vector3 bigSpriteScale = new Vector3(1f, 1f, 1f);

    [SpaceAttribute(20)]
    [HeaderAttribute("OTHER")]
    public GameObject BulletPrefab;
       public GameObject BoomPrefab;
       public GameObject Fire_flame;
    public  GameObject Leaser;
    public GameObject cameraColliderPrefab;
    public GameObject bubble;
    public GameObject spriteObject;

    [SpaceAttribute(20)]
    [HeaderAttribute("AUDIO CLIPS")]
    public AudioClip DiamondClip;

    /// <summary>
    /// Instance of cameraColliderPrefab kept at x = mapBoundsMin. FixedUpdate moves it forward as
    /// the camera's left edge advances.
    /// </summary>
    private GameObject cameraCollider;
    private GameObject backgroundObject;
    private GameObject flagObject;
    [HideInInspector]
    public bool exitedBonus = false;

    private float animationSpeed;
    private float moveVelocity;

    /// <summary>
    /// Row index into every frame array: 0 for the normal look, 1 for the look used at lifes 3.
    /// </summary>
    private int playerColor;
    private bool canShot;
    private bool isDead;

    private Rigidbody2D rigid;
    private SpriteRenderer render;
    private BoxCollider2D coll;
    private bool canIncreaseJump = false;
    private int currentFrame = 0;
    private float jumpStart;

    /// <summary>
    /// Number of "Physics" colliders touching the feet trigger. A value above 0 means grounded;
    /// DecreaseFeetContact never lets it go below 0.
    /// </summary>
    private int feetContact = 0;
    private bool walkActivated = false;
    private bool growingUp = false;
    private bool isProtected = false;
    private bool isProtectedByStar = false;
    /// <summary>
    /// False while a SwimAnimation chain is running. SetJumpFrame checks it so that it starts no
    /// second chain.
    /// </summary>
    private bool swimAnimationFinished = true;
    /// <summary>
    /// Remember the last frame drawn so that ChangeFrames and GrowAnimation can redraw the same
    /// frame after playerColor changes.
    /// </summary>
    private ArraySprite2D[] currentFrameArray;
    private int currentFrameIndex = 0;

    /// <summary>
    /// Set in TriggerEnter2D and cleared in TriggerExit2D. FixedUpdate reads the trap flag, and
    /// Squat reads the two bonus flags.
    /// </summary>
    private bool collidesWithTrap = false;
    private bool collidesWithBonusEnter = false;
    private bool collidesWithBonusExit = false;
    /// <summary>
    /// X position of the last pipe marker touched. Squat snaps the player to it before sinking into
    /// the pipe.
    /// </summary>
    private float bonusEnterXPos;
    /// <summary>
    /// Besides pipe travel, this flag is set during the balloon ride and the level-end slide. While
    /// it is true, walking, jumping, shooting and squatting are all ignored.
    /// </summary>
    private bool isEnteringBonus = false;

    private bool levelFinished = false;
    private bool isSwimming = false;
    /// <summary>
    /// Direction FixedUpdate pushes the body while walkActivated is true. StartWalk sets it.
    /// </summary>
    private bool walkRight = false;


    /// <summary>
    /// Sets up the player for a fresh level or a checkpoint restart, then fixes speeds and places
    /// the camera collider.
    /// </summary>
    void Start ()
    {
        // After 2 s, and then once a second, refreshes the weapon button's transparency and the
        // weapon counters.
        InvokeRepeating("UpdateBulletControllersVisibility", 2.0f, 1.0f);

        Camera.main.GetComponent<CameraFollowPlayer>().followedObject = this.gameObject;
        currentFrameArray = idleFrames; 

        // Remaining time in CountDown ticks; each tick lasts 0.5 s.
        time = StaticStrings.TimeForLevel;

        backgroundObject = Camera.main.gameObject;

        GameManager.Instance.player = this.gameObject;
        GameManager.Instance.playerController = this;
        render = spriteObject.GetComponent<SpriteRenderer>();
        GameManager.Instance.coins = PlayerPrefs.GetInt(StaticStrings.PrefsCoins);
        GameManager.Instance.gameMenusController.UpdateCoinsText(GameManager.Instance.coins, true);

        this.transform.localScale = smallScale;
        spriteObject.transform.localScale = smallSpriteScale;

        // Restores the snapshot taken in the "Checkpoint" branch of TriggerEnter2D: position, map
        // bounds, swimming state, speed, bonus state, background and score.
        if (GameManager.Instance.checkpointReached)
        {
            this.transform.position = GameManager.Instance.checkpointPosition;
            GameManager.Instance.mapBoundsMin = GameManager.Instance.checkpointMinMapBounds;
            GameManager.Instance.mapBoundsMax = GameManager.Instance.checkpointMaxMapBounds;
            isSwimming = GameManager.Instance.checkpointIsSwimming;
            moveVelocity = GameManager.Instance.checkpointMovementVelocity;
            exitedBonus = GameManager.Instance.checkpointExitedBonus;
            backgroundObject.GetComponent<GameBackground>().SetSprites(GameManager.Instance.checkpointBackgroundSprites);
            GameManager.Instance.gameMenusController.UpdateScoreText(GameManager.Instance.scoreCheckpoint, true);
        } else
        {
            GameManager.Instance.Reset();

            // Format is "lifes;level", written by LevelFinished and emptied by Die, so an empty
            // string means start small. For example, "3;4" restores a big shooting player on level
            // 5 or lower, but not on level 6.
            string playerState = PlayerPrefs.GetString(StaticStrings.PrefsPlayerState);
            if (playerState.Length > 0)
            {
                string[] splitArray = playerState.Split(';');
                if (GameManager.Instance.CurrentLevel <= int.Parse(splitArray[1]) + 1)
                {
                    lifes = int.Parse(splitArray[0]);
                    if (lifes == 2)
                    {
                        this.transform.localScale = bigScale;
                        spriteObject.transform.localScale = bigSpriteScale;
                    } else if (lifes == 3)
                    {
                        this.transform.localScale = bigScale;
                        spriteObject.transform.localScale = bigSpriteScale;
                        canShot = true;
                        playerColor = 1;
                        // render was assigned above, before this call; setRendererSprite needs it
                        // to draw the colour-1 frame.
                        setRendererSprite(currentFrameArray, currentFrameIndex);
                    }
                }
            }

           
            GameManager.Instance.gameMenusController.UpdateScoreText(0, true);
        }

        // rigid and coll are fetched only here, so the restore code above must not touch them.
        rigid = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();

        // This overrides the checkpointMovementVelocity restored above, so every restart on land
        // begins at slow walking speed; a checkpoint taken while swimming keeps its swimming speed.
        if (!isSwimming)
            moveVelocity = moveVelocitySlow;
        // The player always starts at the slow walking animation speed, even when the checkpoint
        // speed was fast.
        animationSpeed = animationSpeedSlow;

        // The camera collider starts at the current left map bound, which may be the bound
        // restored from a checkpoint.
        cameraCollider = Instantiate(cameraColliderPrefab);
        cameraCollider.transform.position = new Vector2(GameManager.Instance.mapBoundsMin, cameraCollider.transform.position.y);
    }

    GameObject ScoreText;
    private Vector2 checkpointPosition;
    /// <summary>
    /// Ticks left on the level clock. Die and CountDown read it to tell a timeout from another
    /// death.
    /// </summary>
    private int time;
    /// <summary>
    /// While true, Update paints the Sprite child a random colour every frame. Shot_Leaser turns it
    /// on, and DisableRandomColorsEffect turns it off after 1 s.
    /// </summary>
    public bool ActiveRandomColorsEffect = false;
    Text Leaser_ValTxt;
    Text Bomb_ValTxt;
    Text Flamer_ValTxt;

    /// <summary>
    /// Finds the three weapon counter labels by tag and writes either "+" or the GameManager counts
    /// into them. FindGameObjectWithTag returns null when no object has the tag, so all three
    /// labels must exist, or GetComponent throws here.
    /// </summary>
    public void SetWeaponsVar()
    {
        Bomb_ValTxt = GameObject.FindGameObjectWithTag("BombVal").GetComponent<Text>();
        Leaser_ValTxt = GameObject.FindGameObjectWithTag("LeaserVal").GetComponent<Text>();
        Flamer_ValTxt = GameObject.FindGameObjectWithTag("FlameVal").GetComponent<Text>();

        if (StaticStrings.UnlimitedWeapons)
        {
            Leaser_ValTxt.text =   "+";
            Bomb_ValTxt.text =   "+";
            Flamer_ValTxt.text =  "+";
        }
        else
        {
            Leaser_ValTxt.text = string.Empty + GameManager.Instance.LeaserVal;
            Bomb_ValTxt.text =   string.Empty + GameManager.Instance.BombVal;
            Flamer_ValTxt.text = string.Empty + GameManager.Instance.FlameVal;          
        }
    }

    /// <summary>
    /// Refreshes the weapon labels, then ticks CountDown every 0.5 s, starting 0.5 s from now.
    /// StopTimer cancels the ticks.
    /// </summary>
    public void startTimer()
    {
        SetWeaponsVar();
        InvokeRepeating("CountDown", 0.5f, 0.5f);
    }

    public void StopTimer()
    {
        CancelInvoke("CountDown");
    }

    /// <summary>
    /// Each tick lowers time by one, so a start value of 300 lasts 150 s. The hurry-up check runs
    /// before the decrement and fires on the tick that sees the threshold. At 0 the clock stops and
    /// the player dies; Die then sees time &lt;= 0 and shows the timeout screen.
    /// </summary>
    void CountDown()
    {
        if (time > 0)
        {
            if (time == StaticStrings.PlayHurryUpSoundWhenTime)
            {
                GameManager.Instance.gameMenusController.ShowHurryUpText();
                GameManager.Instance.MusicManager.PlayRunningTimeSound();
            }

            time--;

            GameManager.Instance.gameMenusController.UpdateTimeText(time);
        }
        else if (time == 0)
        {
            CancelInvoke("CountDown");
            StartCoroutine(Die(true));
        }
    }

    /// <summary>
    /// Faces the player by rotating the whole object around Y. The (0,1,0,0) quaternion is a 180°
    /// turn, which mirrors the sprite and the child objects.
    /// </summary>
    public void Flip(bool GoLeft)
    {
        if (GoLeft)
        {
            this.transform.rotation = new Quaternion(0, 1, 0, 0);
        }
        else
        {
            this.transform.rotation = new Quaternion(0, 0, 0, 0);
        }

    }

    /// <summary>
    /// Reads only the quaternion's y component. The left-facing rotation set by Flip is the one
    /// that gives exactly 1.
    /// </summary>
    public bool isFlipped()
    {
        if (this.transform.rotation.y == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws frame index of row playerColor and records the array and index. ChangeFrames and
    /// GrowAnimation redraw from these saved values.
    /// </summary>
    private void setRendererSprite(ArraySprite2D[] array, int index)
    {
        currentFrameArray = array;
        currentFrameIndex = index;
        render.sprite = array[playerColor].array[index];
    }

    /// <summary>
    /// Reschedules itself with Invoke every animationSpeed seconds while its condition holds.
    /// Because &amp;&amp; binds tighter than ||, levelFinished alone keeps it running, even when
    /// the player is dead or airborne. With 5 walk sprites the index runs 1, 2, 3, 0, 1, and so on.
    /// Callers cancel it by name before restarting, so two chains don't overlap.
    /// </summary>
    public void WalkAnimation()
    {
        if (!isDead && walkActivated && feetContact > 0 || levelFinished)
        {
            currentFrame = (currentFrame + 1) % (walkFrames[0].array.Length - 1);
            setRendererSprite(walkFrames, currentFrame);
            Invoke("WalkAnimation", animationSpeed);
        }
    }

    /// <summary>
    /// Same frame cycle as WalkAnimation, but with no stop condition. It repeats until
    /// CancelInvoke("DieAnimRac") is called.
    /// </summary>
    public void DieAnimRac()
    {
        currentFrame = (currentFrame + 1) % (walkFrames[0].array.Length - 1);
        setRendererSprite(walkFrames, currentFrame);
        Invoke("DieAnimRac", animationSpeed);
    }

    public bool isWalkActivated()
    {
        return walkActivated;
    }

    /// <summary>
    /// Uses WaitForSeconds, so it pauses when timeScale is 0. Swim frames are drawn only while
    /// airborne; on the ground the loop still waits out its remaining steps before finishing.
    /// </summary>
    public IEnumerator SwimAnimation()
    {
        if (!isDead)
        {
            swimAnimationFinished = false; 
            // Each pass shows the swim frames once at the slow speed and then restarts itself
            // while still airborne. swimAnimationFinished guards SetJumpFrame so that only one
            // chain runs at a time.
            for (int i = 0; i < swimFrames[0].array.Length; i++)
            {
                if (feetContact == 0 && !isDead)
                {
                    setRendererSprite(swimFrames, i);
                }
                yield return new WaitForSeconds(animationSpeedSlow);
            }
            swimAnimationFinished = true;
            if (feetContact == 0 && !isDead)
            {
                StartCoroutine(SwimAnimation());
            }
        }
    }

 
    /// <summary>
    /// Acts when the player isn't walking yet or when the key points against the current motion.
    /// For example, with velocity.x = 5 and GoLeft, it turns the player and restarts the walk.
    /// Pressing the same direction again while walking does nothing.
    /// </summary>
    public void StartWalk(bool GoLeft)
    {
        if (!isEnteringBonus && !isDead && !growingUp)
        {
            if (!isWalkActivated() || (rigid.velocity.x < 0 && !GoLeft || rigid.velocity.x > 0 && GoLeft))
            {
                walkActivated = true;
                CancelInvoke("WalkAnimation");
                walkRight = !GoLeft;
                if (GoLeft)
                {
                    this.Flip(true);
                } else
                {
                    this.Flip(false);
                }
                
               
                // Only a grounded player starts the walk cycle here. A player who lands later gets
                // it from TriggerEnter2DPlayerFeet.
                if (feetContact > 0)
                {
                    WalkAnimation();
                }
            }
        }
    }
 
    /// <summary>
    /// Keeps the direction of horizontal motion but replaces its speed. For example, -11 becomes -5
    /// when moveVelocity is 5. A body standing still is left at rest.
    /// </summary>
    public void ChangeVelocity()
    {
        if (rigid.velocity.x != 0)
        {
            rigid.velocity = new Vector2(Mathf.Sign(rigid.velocity.x) * moveVelocity, rigid.velocity.y);
        }
    }

    /// <summary>
    /// Ignored after the level is finished, so key-ups can't stop the scripted walk at the end. The
    /// idle frame is drawn only when the player is grounded and not in a grow or pipe sequence.
    /// </summary>
    public void CancelWalk()
    {
        if (!levelFinished)
        {
            walkActivated = false;
            CancelWalkAnimation();
            if (!isDead)
            {
                rigid.velocity = new Vector2(0, rigid.velocity.y);
                if (feetContact > 0 && !growingUp && !isEnteringBonus)
                {
                    setRendererSprite(idleFrames, 0);
                }
            }
        }
      
    }

    private void CancelWalkAnimation()
    {
        CancelInvoke("WalkAnimation");
    }

    /// <summary>
    /// Used after a grow or shot sequence. It restarts the walk cycle if a direction key is still
    /// active; otherwise it clears horizontal speed.
    /// </summary>
    private void ResumeWalkAnimation()
    {
            if (walkActivated)
            {
                WalkAnimation();
            }
            else
            {
                rigid.velocity = new Vector2(0, rigid.velocity.y);
            }
    }

    /// <summary>
    /// In water, a jump works in mid-air and spawns a bubble 1 unit ahead of the facing side. On
    /// land, it needs ground contact and starts the hold-to-extend boost.
    /// </summary>
    public void Jump()
    {
        if (!isEnteringBonus && !isDead && !growingUp)
        {
            if (isSwimming)
            {
                GameManager.Instance.MusicManager.PlayJumpWaterSound();

                rigid.velocity = new Vector2(rigid.velocity.x, jumpDistanceSwim);

                if (isFlipped())
                {
                    Instantiate(bubble, new Vector3(transform.position.x - 1f, transform.position.y + 1.4f, 0), new Quaternion());
                } else
                {
                    Instantiate(bubble, new Vector3(transform.position.x + 1f, transform.position.y + 1.4f, 0), new Quaternion());
                }

            }
            else if (feetContact > 0)
            {
                GameManager.Instance.MusicManager.PlayJumpNormalSound();
                   
                canIncreaseJump = true;
                CancelWalkAnimation();
                setRendererSprite(jumpFrames, 0);
                jumpStart = transform.position.y;
                rigid.velocity = new Vector2(rigid.velocity.x, jumpDistance);
                // Calls IncreaseJump every 0.01 s until Space is released, which runs
                // cancelCanIncreaseJump.
                InvokeRepeating("IncreaseJump", 0.01f, 0.01f);
            }

        }
    }

    /// <summary>
    /// Bounce after a stomp. It needs no ground contact, and it clears canIncreaseJump, so holding
    /// Space doesn't raise the bounce.
    /// </summary>
    public void JumpEnemy()
    {
        if (!growingUp)
        {
            GameManager.Instance.MusicManager.PlayEnemyStompSound();
            canIncreaseJump = false;
            CancelWalkAnimation();
            setRendererSprite(jumpFrames, 0);
            jumpStart = transform.position.y;
            rigid.velocity = new Vector2(rigid.velocity.x, jumpDistance);
        }
    }

    /// <summary>
    /// Needs canShot (set at lifes 3) and canShotNow (re-armed when Z is released). On land it
    /// shows the shot frame for 0.16 s and then resumeAfterShot picks the next frame; in water the
    /// swim frames keep playing.
    /// </summary>
    public void Shot()
    {
        if (canShotNow && !isEnteringBonus && !growingUp && canShot && !isDead)
        {
            GameManager.Instance.MusicManager.PlayShotSound();
            canShotNow = false;
            Instantiate(BulletPrefab, new Vector3(transform.position.x + 0.71f, transform.position.y + 1.4f, 0), new Quaternion());
            if (!isSwimming)
            {
                CancelWalkAnimation();
                setRendererSprite(shotFrames, 0);
                Invoke("resumeAfterShot", 0.16f);
            }
        }
        
    }


    /// <summary>
    /// Picks the frame after a shot: the jump frame when airborne, the walk cycle when walking on
    /// the ground, and otherwise idle.
    /// </summary>
    private void resumeAfterShot()
    {
        if (walkActivated)
        {
            if (feetContact == 0)
            {
                SetJumpFrame();
            }
            else
            {
                ResumeWalkAnimation();
            }
        }
        else
        {
            if (feetContact == 0)
            {
                SetJumpFrame();
            }
            else
            {
                SetIdleFrame();
            }
						
        }
    }

    /// <summary>
    /// Only acts when both velocity components are exactly 0, so the player can't squat while
    /// moving or in the air. On a pipe marker it starts the pipe-entry sequence.
    /// </summary>
    public void Squat()
    {
        if (!isEnteringBonus && !isDead && !growingUp)
        {
            if (rigid.velocity.x == 0)
            {
                if (rigid.velocity.y == 0)
                {
                    SetSquatFrame();
                    if (collidesWithBonusEnter)
                    {
                        // Centres the player on the pipe marker. The collider is turned off so the
                        // body can sink through the ground; sortingOrder -1000 draws it behind the
                        // scenery, and isProtected blocks damage on the way down.
                        transform.position = new Vector2(bonusEnterXPos, transform.position.y);
                        isEnteringBonus = true;
                        coll.enabled = false;
                        render.sortingOrder = -1000;
                        isProtected = true;
                        // Sinks 4 units over 1.5 s. iTween then calls the named method on this
                        // object: MoveToBonus here, ExitBonus in the branch below.
                        iTween.MoveTo(gameObject, iTween.Hash(
                            "y", transform.position.y - 4f,
                            "time", 1.5f,
                            "easetype", iTween.EaseType.linear,
                            "oncomplete", "MoveToBonus"));

                        GameManager.Instance.MusicManager.PlayEnterPipeSound();
                    }
                    else if (collidesWithBonusExit)
                    {
                        transform.position = new Vector2(bonusEnterXPos, transform.position.y);
                        isEnteringBonus = true;
                        coll.enabled = false;
                        render.sortingOrder = -1000;
                        isProtected = true;
                        iTween.MoveTo(gameObject, iTween.Hash(
                            "y", transform.position.y - 4f,
                            "time", 1.5f,
                            "easetype", iTween.EaseType.linear,
                            "oncomplete", "ExitBonus"));

                        GameManager.Instance.MusicManager.PlayEnterPipeSound();
                    }
                }
            }
        }

       
    }

    /// <summary>
    /// Teleports the player into the bonus area, with the map bounds, background and music chosen
    /// by BonusLevelType. A water bonus also switches to swimming at the fast swim speed.
    /// </summary>
    private void MoveToBonus()
    {
        if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Water)
        {
            isSwimming = true;
            moveVelocity = moveVelocitySwimFast;
            SetJumpFrame();
        }
        exitedBonus = false;
        backgroundObject.GetComponent<GameBackground>().setBonusBackground(GameManager.Instance.BonusLevelType);
        isProtected = false;
        
        render.sortingOrder = 1;
        // For example, with bonusMapPosition 200 the camera can't scroll left of 202, and it may
        // scroll right up to mapWidth.
        GameManager.Instance.mapBoundsMin = GameManager.Instance.bonusMapPosition + 2f;
        GameManager.Instance.mapBoundsMax = GameManager.Instance.mapWidth;
        this.transform.position = GameManager.Instance.bonusFallPosition;
        // The teleport skips the feet trigger's exit events, so the count is reset here.
        // TriggerStay2DPlayerFeet sets it again once the player lands.
        feetContact = 0;
        rigid.velocity = Vector2.zero;
        isEnteringBonus = false;
        coll.enabled = true;

        if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Clouds)
        {
            GameManager.Instance.MusicManager.PlayCloudsMusic();
        } else if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Underground)
        {
            GameManager.Instance.MusicManager.PlayUndergroundMusic();
        } else if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Water)
        {
            GameManager.Instance.MusicManager.PlayWaterMusic();
        }

    }

    /// <summary>
    /// Returns to the main map with bounds 0..bonusMapPosition, land walking speed, the normal
    /// background and the main music. Both the exit pipe and the "BonusCloudsExit" trigger use it.
    /// </summary>
    private void ExitBonusBase(float x, float y)
    {
        
        isSwimming = false;
        exitedBonus = true;
        moveVelocity = moveVelocitySlow;
        rigid.velocity = Vector2.zero;
        walkActivated = false;
        this.transform.position = new Vector2(x, y);
        GameManager.Instance.mapBoundsMin = 0;
        GameManager.Instance.mapBoundsMax = GameManager.Instance.bonusMapPosition;
        backgroundObject.GetComponent<GameBackground>().resetBackground();
        GameManager.Instance.MusicManager.PlayMainClip();
    }

    /// <summary>
    /// Places the player 4 units below the spawn point, with the collider still off from Squat. It
    /// then rises over 1.5 s to 0.04 above the spawn point before ExitBonusFinish restores
    /// collisions.
    /// </summary>
    private void ExitBonus()
    {
        ExitBonusBase(GameManager.Instance.bonusSpawnPosition.x, GameManager.Instance.bonusSpawnPosition.y - 4f);
        iTween.MoveTo(gameObject, iTween.Hash(
            "y", GameManager.Instance.bonusSpawnPosition.y + 0.04f,
            "time", 1.5f,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "ExitBonusFinish"));

        SetIdleFrame();
    }

    /// <summary>
    /// feetContact is set to 1 directly, because the collider was off and no enter event arrives
    /// for the ground already underneath.
    /// </summary>
    private void ExitBonusFinish()
    {
        isProtected = false;
        render.sortingOrder = 1;
        feetContact = 1;
        rigid.velocity = Vector2.zero;
        isEnteringBonus = false;
        coll.enabled = true;
    }

    /// <summary>
    /// Called when the balloon ride ends. It makes the body dynamic again after the kinematic ride,
    /// then enters the bonus area in the same way as through a pipe.
    /// </summary>
    private void MoveToClouds()
    {
        this.isEnteringBonus = false;
        this.rigid.bodyType = RigidbodyType2D.Dynamic;
        this.MoveToBonus();
    }

    /// <summary>
    /// Ignored while swimming or growing. It changes the speed of a moving body at once; a body at
    /// rest gets the new speed when FixedUpdate next drives the walk.
    /// </summary>
    public void RunFast()
    {
        if (!isSwimming && !growingUp)
        {
            animationSpeed = animationSpeedFast;
            moveVelocity = moveVelocityFast;
            if (rigid.velocity.x != 0)
            {
                rigid.velocity = new Vector2(Mathf.Sign(rigid.velocity.x) * moveVelocityFast, rigid.velocity.y);
            }
        }
    }

    /// <summary>
    /// Returns to slow speeds. A dead body keeps its velocity, so the death motion is not
    /// disturbed.
    /// </summary>
    public void CancelRunFast()
    {
        if (!isSwimming && !growingUp)
        {
            animationSpeed = animationSpeedSlow;
            moveVelocity = moveVelocitySlow;
            if (!isDead)
            {
                if (rigid.velocity.x != 0)
                {
                    rigid.velocity = new Vector2(Mathf.Sign(rigid.velocity.x) * moveVelocitySlow, rigid.velocity.y);
                }
            }
           
        }
    }

    public void SetIdleFrame()
    {
        if (!isDead)
        {
            setRendererSprite(idleFrames, 0);
        }    
    }

    /// <summary>
    /// In water this starts the swim cycle, unless one is already running; on land it shows the
    /// single jump frame.
    /// </summary>
    public void SetJumpFrame()
    {
        if (!isDead)
        {
            if (isSwimming)
            {
                if (swimAnimationFinished)
                {
                    StartCoroutine(SwimAnimation());
                }
            }
            else
            {
                setRendererSprite(jumpFrames, 0);
            }
        }
    }

    public void SetSquatFrame()
    {
        if (!isDead)
        {
            setRendererSprite(squatFrames, 0);
        }
    }
 
    public float GetXVelocity()
    {
        return rigid.velocity.x;
    }

    public float GetYVelocity()
    {
        return rigid.velocity.y;
    }

    /// <summary>
    /// Half the height of the current sprite's bounds. The value is in the sprite's own units,
    /// without the transform's scale.
    /// </summary>
    public float rendererHeight()
    {
        return render.sprite.bounds.size.y / 2;
    }

    public void CancelMoveInvoke()
    {
        CancelInvoke("WalkAnimation");
    }

    public void IncreaseFeetContact()
    {
        feetContact++;
    }

    /// <summary>
    /// Stays at 0 or above. When the last contact leaves, the walk cycle stops and the jump frame
    /// is shown.
    /// </summary>
    public void DecreaseFeetContact()
    {
        if (feetContact > 0)
        {
            feetContact--;
        }

        if (feetContact == 0)
        {
            CancelMoveInvoke();
            SetJumpFrame();
            // When a fast-running player leaves a ledge while not rising, a small 3.8 upward
            // velocity is added. The equality test works because moveVelocity is assigned straight
            // from moveVelocityFast.
            if (moveVelocity == moveVelocityFast)
            {
                if (rigid.velocity.y <= 0)
                {
                    rigid.velocity = new Vector2(rigid.velocity.x, 3.8f);
                }
            }
        }
    }

    /// <summary>
    /// Holds the jump velocity while the player is less than 5.1 units above the take-off point and
    /// still rising faster than 3. For example, starting at y 0, a player at y 3 moving up at 15 is
    /// set back to 20; at y 5.2 the boost stops.
    /// </summary>
    public void IncreaseJump()
    {
        if (canIncreaseJump && !isSwimming)
        {
            if ((transform.position.y - jumpStart) < 5.1f)
            {
                if (rigid.velocity.y > 3f)
                {
                    rigid.velocity = new Vector2(rigid.velocity.x, jumpDistance);
                }
            }
        }
    }

    /// <summary>
    /// Caps at 3. A mushroom at lifes 1 grows the player; at 2 it turns on shooting with the colour
    /// flicker; at 3 it replays that flicker without a further step.
    /// </summary>
    private void IncreaseLife()
    {
        if (lifes <= 2)
        {
            lifes++;
        }
        if (lifes == 2)
        {
            StartCoroutine(GrowAnimation(true, false));
        } else if (lifes == 3)
        {
            canShot = true;
            StartCoroutine(GrowAnimation(true, true));
        }
    }

    /// <summary>
    /// Assigns the value without checking it. Only 2 and 3 play an animation; 1 changes the count
    /// but leaves the current size and canShot as they are.
    /// </summary>
    public void IncreaseLifeTo(int life)
    {
        lifes = life;
        if (lifes == 2)
        {
            StartCoroutine(GrowAnimation(true, false));
        }
        else if (lifes == 3)
        {
            canShot = true;
            StartCoroutine(GrowAnimation(true, true));
        }
    }

    /// <summary>
    /// Any hit at 2 or 3 drops straight to 1 and removes shooting; a hit at 1 kills the player.
    /// </summary>
    public void DecreaseLife()
    {
        if (lifes > 1)
        {
            GameManager.Instance.MusicManager.PlayPlayerDecreaseSound();
            lifes = 1;       
            StartCoroutine(GrowAnimation(false, false));
            canShot = false;
            ChangeFrames(true);
        } else
        {
            StartCoroutine(Die(true));
        }
    }

    /// <summary>
    /// Death sequence: it freezes the player, shows the death frame and hides the GUI. After a
    /// delay it shows the timeout or game-over screen. isDead is set before the first yield, so
    /// FixedUpdate and the triggers stop acting on the same frame.
    /// </summary>
    IEnumerator Die(bool addForce)
    {
        GameManager.Instance.MusicManager.PlayGameOverSound();
        GameManager.Instance.MusicManager.MuteMusic(true);
        // Empties the saved state, so the next Start begins small.
        PlayerPrefs.SetString(StaticStrings.PrefsPlayerState, string.Empty);
        CancelInvoke("CountDown");
        lifes = 0;
        Camera.main.GetComponent<CameraFollowPlayer>().followedObject = null;
        GameManager.Instance.GameGUICanvas.SetActive(false);
        isDead = true;
        walkActivated = false;
        setRendererSprite(dieFrames, 0);
        // Needs a child named "dieEffect". transform.Find returns null otherwise, and the next
        // access throws.
        transform.Find("dieEffect").transform.localScale = new Vector3(1f, 1f, 1f);
        rigid.bodyType = RigidbodyType2D.Kinematic;

        rigid.velocity = Vector2.zero;
               
        if (addForce)
        {
            yield return new WaitForSeconds(0.8f);

            // With addForce, after 0.8 s the collider becomes a trigger, so the impulse of 10
            // makes the body jump and then fall through the level. The screen appears 2 s later.
            coll.isTrigger = true;
           rigid.bodyType = RigidbodyType2D.Dynamic;

            rigid.AddForce(new Vector2(0, 10f),ForceMode2D.Impulse);
			yield return new WaitForSeconds(2f);
            if (time <= 0)
            {
                GameManager.Instance.gameMenusController.TimeoutShow();
            }
            else
            {
                GameManager.Instance.gameMenusController.GameOverShow();
            }

        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            if (time <= 0)
            {
                GameManager.Instance.gameMenusController.TimeoutShow();
            }
            else
            {
                GameManager.Instance.gameMenusController.GameOverShow();
            }
        }

    }

    public bool GetDead()
    {
        return isDead;
    }

    /// <summary>
    /// Flickers over five steps, growAnimationDelay apart, with the body frozen. Growing alternates
    /// big and small sizes and ends big at step 4. Shrinking alternates small and big and ends
    /// small. With shotState it alternates colour rows 1, 0, 1, 0, 1 and ends on 1.
    /// </summary>
    IEnumerator GrowAnimation(bool growUp, bool shotState)
    {
        CancelWalkAnimation();
        growingUp = true;
        isProtected = true;

        if (!growUp)
        {
            ChangeFrames(true);
            StartProtectedAnimation(0);
        } else
        {
            GameManager.Instance.MusicManager.PlayPlayerGrowupSound();
        }

        
        // Saves the velocity and makes the body kinematic, so it hangs in place during the
        // flicker; the velocity is restored afterwards.
        Vector2 velocity = rigid.velocity;
        rigid.bodyType = RigidbodyType2D.Kinematic;
        rigid.velocity = Vector2.zero;

        // With shotState the size becomes big at once, so only the colour flickers.
        if (shotState)
        {
            spriteObject.transform.localScale = bigSpriteScale;
            this.transform.localScale = bigScale;
        }

        for (int i = 0; i < 5; i++)
        {
            if (i % 2 == 0)
            {
                if (growUp)
                {
                    if (shotState)
                    {
                        playerColor = 1;
                        setRendererSprite(currentFrameArray, currentFrameIndex);
                    }
                    else
                    {
                        spriteObject.transform.localScale = bigSpriteScale;
                        this.transform.localScale = bigScale;
                    }
                } else
                {
                    spriteObject.transform.localScale = smallSpriteScale;
                    this.transform.localScale = smallScale;
                }
            } else
            {
                if (growUp)
                {
                    if (shotState)
                    {
                        playerColor = 0;
                        setRendererSprite(currentFrameArray, currentFrameIndex);
                    }
                    else
                    {
                        spriteObject.transform.localScale = smallSpriteScale;
                        this.transform.localScale = smallScale;
                    }
                } else
                {
                    spriteObject.transform.localScale = bigSpriteScale;
                    this.transform.localScale = bigScale;
                }
            }
            
            yield return new WaitForSeconds(growAnimationDelay);
        }
  
        rigid.bodyType = RigidbodyType2D.Dynamic;
        rigid.velocity = velocity;

        // Only growing ends protection here. After a shrink, StartProtectedAnimation clears
        // isProtected when its fades finish.
        if (growUp)
        {
            isProtected = false;
        }
        // Frames that make no sense after the change (squat, shot, death, or any non-walk frame on
        // the ground) are replaced with idle before the walk resumes.
        if (currentFrameArray == squatFrames || currentFrameArray == shotFrames || currentFrameArray == dieFrames || ((feetContact > 0) && !walkActivated))
        {
            setRendererSprite(idleFrames, 0);
        }
        growingUp = false;
        ResumeWalkAnimation();
    }

    /// <summary>
    /// Fades alpha to 0.4 on even steps and back to 1 on odd steps, 0.1 s each. iTween calls it
    /// again with i + 1 until i equals StaticStrings.ProtectLoops. For example, 10 loops give about
    /// 1 s of blinking.
    /// </summary>
    public void StartProtectedAnimation(int i)
    {
        if (i == StaticStrings.ProtectLoops)
        {
            isProtected = false;
            return;
        }
        float time = 0.1f;
        if ((i % 2) == 0)
        { 
            iTween.FadeTo(gameObject, iTween.Hash(
              "alpha", 0.4f,
              "time", time,
              "oncomplete", "StartProtectedAnimation",
              "oncompleteparams", i + 1));
        } else
        {
            iTween.FadeTo(gameObject, iTween.Hash(
              "alpha", 1f,
              "time", time,
              "oncomplete", "StartProtectedAnimation",
              "oncompleteparams", i + 1));
        }
    }

    /// <summary>
    /// Called with 0 to start. It then alternates the tint between magenta and white every 0.15 s
    /// through iTween callbacks for as long as isProtectedByStar stays true. The first call after
    /// the flag is cleared ends the effect.
    /// </summary>
    public void StartProtectedByStar(int i)
    {
        if (i == 0)
        {
            isProtected = true;
            isProtectedByStar = true;
            GameManager.Instance.MusicManager.PlayStarMusic();
        } else if (!isProtectedByStar)
        {
            DisableProtectedByStar();
            return;
        }
        float time = 0.15f;
        if ((i % 2) == 0)
        {
            iTween.ColorTo(gameObject, iTween.Hash(
              "color", Color.magenta,
              "time", time,
              "oncomplete", "StartProtectedByStar",
              "oncompleteparams", i + 1));
        }
        else
        {
            iTween.ColorTo(gameObject, iTween.Hash(
              "color", Color.white,
              "time", time,
              "oncomplete", "StartProtectedByStar",
              "oncompleteparams", i + 1));
        }
    }

    /// <summary>
    /// iTween.Stop halts every iTween on this object, not only the colour loop. The zero-time
    /// ColorTo and the direct render.color reset both leave the sprite white.
    /// </summary>
    public void DisableProtectedByStar()
    {
        iTween.Stop(gameObject);
        isProtected = false;
        isProtectedByStar = false;
        iTween.ColorTo(gameObject, iTween.Hash(
            "color", Color.white,
            "time", 0f));
        render.color = Color.white;
    }

    /// <summary>
    /// Switches between colour rows 0 and 1 and redraws the current frame in the new row.
    /// </summary>
    private void ChangeFrames(bool normalState)
    {
        if (normalState)
        {
            playerColor = 0;
        } else
        {
            playerColor = 1;
        }
        setRendererSprite(currentFrameArray, currentFrameIndex);
    }

    public void setCanShot(bool canShot)
    {
        this.canShot = canShot;
    }

    public bool isFalling()
    {
        if (rigid.velocity.y < 0)
        {
            return true;
        }
        return false;
    }

    public int GetLifesCount()
    {
        return lifes;
    }

    /// <summary>
    /// Counts as "over" when the distance between the two centres is smaller than the sum of the
    /// half-widths of the colliders. For example, widths 1 and 1.2 give a limit of 1.1. The
    /// distance includes the vertical gap, and size ignores transform scale.
    /// </summary>
    public bool isOverOtherObject(GameObject other)
    {
        BoxCollider2D playerColl = this.GetComponent<BoxCollider2D>();
        BoxCollider2D otherColl = other.GetComponent<BoxCollider2D>();
        if (playerColl != null && otherColl != null)
        {
            if (Vector2.Distance(transform.position, other.transform.position) < playerColl.size.x / 2 + otherColl.size.x / 2)
            {
                return true;
            }
        }
        return false;
    }

    #region Level finish

    public bool isLevelFinished()
    {
        return levelFinished;
    }

    /// <summary>
    /// Level-end slide: it stops the clock, locks input through isEnteringBonus and protection, and
    /// makes the body kinematic. It then slides the player down the pole while the flag drops.
    /// </summary>
    void LevelFinish(float x)
    {
        CancelInvoke("CountDown");
        GameManager.Instance.gameMenusController.HideMainGUI();
        levelFinished = true;
        walkActivated = false;
        isEnteringBonus = true;
        isProtected = true;
        SetJumpFrame();
        WalkAnimation();
        rigid.bodyType = RigidbodyType2D.Kinematic;
        rigid.velocity = Vector2.zero;

        animationSpeed = animationSpeedSlow;

        float jumpY = transform.position.y;
        // Caps the starting height at 3.25 so the slide starts no higher than that.
        if (jumpY > 3.25)
        {
            jumpY = 3.25f;
        }
        // A small player is placed 0.75 left of the pole and a big one 1 unit left, so each stands
        // just beside it.
        if (lifes == 1)
        {
            transform.position = new Vector2(x - 0.75f, jumpY);
        }
        else
        {
            transform.position = new Vector2(x - 1f, jumpY);
  
        }
        coll.enabled = false;
        float time = 1.0170001f;
        // Slides to y -6.92 in about 1.017 s. iTween passes the pole x to MoveToCastle, which
        // doesn't use it.
        iTween.MoveTo(gameObject, iTween.Hash(
            "y", -6.92,
            "time", time,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "MoveToCastle",
            "oncompleteparams", x
            ));

        iTween.MoveTo(flagObject, iTween.Hash(
            "y", flagObject.transform.position.y - 8.75f,
            "time", 2f,
            "easetype", iTween.EaseType.linear
            ));
    }
    void MoveToCastle(float x)
    {
        FinishCastle();
    }

    
    void FinishCastle()
    {
        CancelWalkAnimation();
        SetIdleFrame();
        // Fades the player out over 1 s. It then calls LevelFinished with true only on the last
        // level.
        iTween.FadeTo(gameObject, iTween.Hash(
            "alpha", 0f,
            "time", 1f,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "LevelFinished",
            "oncompleteparams", GameManager.Instance.CurrentLevel == StaticStrings.LevelsCount
            ));
    }

    /// <summary>
    /// Shows the finish screen and saves the result. Stars are 1 below 60% of maxScore, 2 from 60%,
    /// and 3 from 75%. For example, with maxScore 10000, a score of 7000 gives 2 stars and 8000
    /// gives 3.
    /// </summary>
    public void LevelFinished(bool gameComplete = false)
    {
        GameManager.Instance.checkpointReached = false;
        GameManager.Instance.gameMenusController.LevelFinishShow(gameComplete);
  
        // High score and stars are stored under a key made of the prefix plus the level number.
        int highScore = PlayerPrefs.GetInt(StaticStrings.PrefsPoints + GameManager.Instance.CurrentLevel);
        int stars = 1;
        bool newHighScore = false;

        if (GameManager.Instance.score >= (GameManager.Instance.maxScore * 6f / 10f))
        {
            stars = 2;
            if (GameManager.Instance.score >= (GameManager.Instance.maxScore * 7.5f / 10))
            {
                stars = 3;
            }
        }

        if (GameManager.Instance.score > highScore)
        {
            newHighScore = true;
            PlayerPrefs.SetInt(StaticStrings.PrefsPoints + GameManager.Instance.CurrentLevel, GameManager.Instance.score);
            PlayerPrefs.SetInt(StaticStrings.PrefsStars + GameManager.Instance.CurrentLevel, stars);
        }

        // The highest unlocked level only ever increases, and it never goes past LevelsCount.
        if (GameManager.Instance.CurrentLevel + 1 > PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl) && GameManager.Instance.CurrentLevel + 1 <= StaticStrings.LevelsCount)
        {
            PlayerPrefs.SetInt(StaticStrings.PrefsMaxUnlockedLvl, GameManager.Instance.CurrentLevel + 1);
        }
        // The unlock flag for the next level is written even on the last level.
        PlayerPrefs.SetInt(StaticStrings.PrefsUnlockedLevels + (GameManager.Instance.CurrentLevel + 1), 1);

     

        PlayerPrefs.SetInt(StaticStrings.PrefsCoins, GameManager.Instance.coins);
        // Saves lifes with the level number, for example "3;4", for Start to read on the next
        // level.
        PlayerPrefs.SetString(StaticStrings.PrefsPlayerState, lifes + ";" + GameManager.Instance.CurrentLevel);

        StartCoroutine(CountDownCoins(newHighScore, highScore));
    }

    private void CallLoadMenuScene()
    {
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// Counts the score up on screen every 0.05 s in real time, in steps of score / 40, so it takes
    /// about 40 ticks. For example, 4000 rises by 100 per tick. The last step is clamped to the
    /// exact score. A score of 0 finishes on the first tick.
    /// </summary>
    IEnumerator CountDownCoins(bool newHighScore, int highScore)
    {
        int increase = GameManager.Instance.score / 40;
        int counter = 0;
        while (true)
        {
            yield return StartCoroutine(WaitForRealSeconds(0.05f));
            counter += increase;
            if (counter >= (GameManager.Instance.maxScore * 6f / 10f))
            {
                // The star display is updated with 1 and 2 at the same 60% and 75% thresholds used
                // above.
                GameManager.Instance.gameMenusController.UpdateLevelFinishStars(1);
                if (counter >= (GameManager.Instance.maxScore * 7.5f / 10))
                {
                    GameManager.Instance.gameMenusController.UpdateLevelFinishStars(2);
                }
            }

            if (counter >= GameManager.Instance.score)
            {
                counter = GameManager.Instance.score;
                GameManager.Instance.gameMenusController.ShowLevelFinishHighScoreText();
                if (newHighScore)
                {
                    GameManager.Instance.gameMenusController.UpdateLevelFinishHighScoreText(StaticStrings.newHighscoreText);
                    GameManager.Instance.MusicManager.PlayHighscoreSound();
                }
                else
                {
                    GameManager.Instance.gameMenusController.UpdateLevelFinishHighScoreText(StaticStrings.highscoreText + " " + highScore);
                }
                GameManager.Instance.gameMenusController.UpdateLevelFinishScoreText(counter);
                GameManager.Instance.gameMenusController.EnableLevelFinishButtons();
                break;
            }
            else
            {
                GameManager.Instance.gameMenusController.UpdateLevelFinishScoreText(counter);
                
            }
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so the wait keeps running when timeScale is 0.
    /// </summary>
    IEnumerator WaitForRealSeconds(float seconds)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < (startTime + seconds))
        {
            yield return null;
        }
    }

    #endregion

    public void cancelCanIncreaseJump()
    {
        CancelInvoke("IncreaseJump");
        canIncreaseJump = false;
    }

    /// <summary>
    /// Runs once a second. When the player can fire right now it sets
    /// StaticStrings.UnlimitedWeapons and shows the bullet button at full alpha; otherwise it
    /// clears the flag and shows the button at half alpha. It then rewrites the counter labels.
    /// </summary>
    private void UpdateBulletControllersVisibility()
    {
        if (canShotNow && !isEnteringBonus && !growingUp && canShot && !isDead)
        {
            StaticStrings.UnlimitedWeapons = true;
            if (GameObject.FindGameObjectWithTag("Bullet_Button") != null)
             GameObject.FindGameObjectWithTag("Bullet_Button").GetComponent<Image>().color = new Color(255,255,255, 1f);
        }
        else
        {
            StaticStrings.UnlimitedWeapons = false;
            if (GameObject.FindGameObjectWithTag("Bullet_Button") != null)
             GameObject.FindGameObjectWithTag("Bullet_Button").GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
        }
        SetWeaponsVar();
    }

  
    void Update()
    {
        if (ActiveRandomColorsEffect)
        {
            // Random.Range with ints excludes the upper bound, so each channel gets 0 to 254; the
            // string round trip through byte.Parse gives the same number.
            this.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color32(byte.Parse("" + UnityEngine.Random.Range(0, 255)), byte.Parse("" + UnityEngine.Random.Range(0, 255)),
                                                                                             byte.Parse("" + UnityEngine.Random.Range(0, 255)), 255);
        }

        if (Playermap != null) {
            Playermap.GetComponent<RectTransform>().anchoredPosition = this.transform.localPosition;
        } else if (GameObject.FindGameObjectWithTag("playermap") != null)
        {
            Playermap = GameObject.FindGameObjectWithTag("playermap");
        }

        // When the game is paused no keys are read, but the colour effect and the map marker above
        // still update.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (!isDead) {
            KeyboardKeys();
        }
    }


    /// <summary>
    /// Key-ups are checked first and still work during a grow sequence. Key-downs are checked after
    /// them and are ignored while growingUp is true.
    /// </summary>
    void KeyboardKeys()
    {
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            CancelWalk();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            CancelWalk();
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            CancelWalk();
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            CancelRunFast();
            canShotNow = true;
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            cancelCanIncreaseJump();
        }

        if (!growingUp)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
            	StartWalk(true);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
            	StartWalk(false);
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
            	Squat();
            }
        
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Jump();
            }
            // Z both fires and starts running; releasing Z stops running and re-arms the next
            // shot.
            if (Input.GetKeyDown(KeyCode.Z))
            {
                Shot();
                RunFast();
            }
        }
    }



    void DisableRandomColorsEffect()
    {
        ActiveRandomColorsEffect = false;
        this.transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255);
    }
    /// <summary>
    /// Only one laser can exist at a time: Unity names clones "&lt;prefab&gt;(Clone)", and the find
    /// skips firing while one is present. The prefab's own scale is set first so the clone is
    /// mirrored toward the facing side; it spawns 4 units ahead and 0.7 up.
    /// </summary>
    public void Shot_Leaser()
    {
        if ((GameObject.Find("Leaser(Clone)") != null))
        {
            return;
        }
                
        if (isFlipped())
        {
            Leaser.transform.localScale = new Vector3(-5f, 2f, 1f);            
            Instantiate(Leaser, new Vector3(transform.position.x - 4f, transform.position.y + 0.7f, 0), new Quaternion());
        }
        else
        {
            Leaser.transform.localScale = new Vector3(5f, 2f, 1f);
            Instantiate(Leaser, new Vector3(transform.position.x + 4f, transform.position.y + 0.7f, 0), new Quaternion());
        }

        ActiveRandomColorsEffect = true;
        Invoke("DisableRandomColorsEffect", 1.0f);

        if (!isSwimming)
        {
            CancelWalkAnimation();
            setRendererSprite(shotFrames, 0);
            Invoke("resumeAfterShot", 0.16f);
        }     

        // The counter never drops below 0; the label shows the new count.
        if (GameManager.Instance.LeaserVal > 0)
        { 
            GameManager.Instance.LeaserVal = GameManager.Instance.LeaserVal - 1;
        }

        Leaser_ValTxt.text =  "" + GameManager.Instance.LeaserVal;
    }




      /// <summary>
      /// Same pattern as the laser: one flame at a time, mirrored through the prefab's scale, and
      /// spawned 3 units ahead and 1 up.
      /// </summary>
      public void Shot_Fire_flame()
      {
        if ((GameObject.Find("Fire_flame(Clone)") != null))
        {
            return;
        }
        if (isFlipped())
        {
            Fire_flame.transform.localScale = new Vector3(-5, 4, 1);
        }
        else
        {
            Fire_flame.transform.localScale = new Vector3(5, 4, 1);
        }             

        if (isFlipped())
        {
            Instantiate(Fire_flame, new Vector3(transform.position.x - 3f, transform.position.y + 1f, 0), new Quaternion());
        }
        else
        {
            Instantiate(Fire_flame, new Vector3(transform.position.x + 3f, transform.position.y + 1f, 0), new Quaternion());
        }

        if (!isSwimming)
        {
            CancelWalkAnimation();
            setRendererSprite(shotFrames, 0);
            Invoke("resumeAfterShot", 0.16f);
        }

        if (GameManager.Instance.FlameVal > 0)
        {
            GameManager.Instance.FlameVal = GameManager.Instance.FlameVal - 1;
        }

        Flamer_ValTxt.text = "" + GameManager.Instance.FlameVal;
    }

    /// <summary>
    /// One bomb at a time. It stops walking first, then spawns the bomb 0.71 to the right and 1.4
    /// up.
    /// </summary>
    public void Shot_Boom()
    {
        if ((GameObject.Find("Boom(Clone)") != null))
        {
            return;
        }
        CancelWalk();
        Instantiate(BoomPrefab, new Vector3(transform.position.x + 0.71f, transform.position.y + 1.4f, 0), new Quaternion());

        if (!isSwimming)
        {
            CancelWalkAnimation();
            setRendererSprite(shotFrames, 0);
            Invoke("resumeAfterShot", 0.16f);
        }

        if (GameManager.Instance.BombVal > 0)
        {
         GameManager.Instance.BombVal = GameManager.Instance.BombVal - 1;
        }

        Bomb_ValTxt.text =  "" + GameManager.Instance.BombVal;
    }

    /// <summary>
    /// Physics-step work: camera bound, fall death, trap damage, walk push, extra gravity and drag.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isDead)
        {
            //camera shifting
            if (transform.position.x > GameManager.Instance.cameraWidth / 2)
            {
                // The left bound moves forward only. For example, with cameraWidth 20, player x 25
                // and mapBoundsMin 3, the bound moves to 15, unless x is within 10 of
                // mapBoundsMax.
                if (GameManager.Instance.mapBoundsMin < transform.position.x - GameManager.Instance.cameraWidth / 2)
                {
                    if (transform.position.x < GameManager.Instance.mapBoundsMax - GameManager.Instance.cameraWidth / 2)
                    {
                        GameManager.Instance.mapBoundsMin = transform.position.x - GameManager.Instance.cameraWidth / 2;
                        cameraCollider.transform.position = new Vector2(GameManager.Instance.mapBoundsMin, cameraCollider.transform.position.y);
                    }
                }
            }

            // Falling below y -14 kills the player, except while moving through a pipe. Die sets
            // isDead first, so this fires only once.
            if (!isEnteringBonus && transform.position.y <= -14f)
            {
                StartCoroutine(Die(false));
            }

            if (!growingUp)
            {
                // DecreaseLife runs every physics step while touching a trap. The protection from
                // GrowAnimation is what keeps a single trap from hitting several times.
                if (collidesWithTrap && !isProtected)
                {
                    DecreaseLife();
                }

                //if moving stops, recall move function
                if (walkActivated)
                {
                    // FloorToInt(|vx|) == 0 means the speed is below 1, for example after hitting
                    // a wall. Then the player is pushed again toward the facing side.
                    if (Mathf.FloorToInt(Mathf.Abs(rigid.velocity.x)) == 0)
                    {
                        if (isFlipped())
                        {
                            rigid.velocity = new Vector2(-moveVelocity, rigid.velocity.y);
                        } else
                        {
                            rigid.velocity = new Vector2(moveVelocity, rigid.velocity.y);
                        }
                    }
                }
            }
  
        }

 
        //falling faster
        if (rigid.velocity.y < 0)
        {
            // While falling: the jump boost ends, drag is removed, and 1.5 more downward speed is
            // added each step. Swimming skips this extra gravity unless the player is dead.
            canIncreaseJump = false;
            if (rigid.bodyType == RigidbodyType2D.Dynamic)
            {
                rigid.drag = 0;
            }
            if (!isSwimming || this.GetDead())
            {
                rigid.velocity = new Vector2(rigid.velocity.x, rigid.velocity.y - 1.5f);
            }
            // An airborne player on land switches to the jump frame once, unless that frame is
            // already shown.
            if (feetContact == 0 && (render.sprite != jumpFrames[playerColor].array[0]))
            {
                if (! isSwimming)
                {
                    CancelWalkAnimation();
                    SetJumpFrame();
                }
               
            }
        } else
        {
            // Rising or resting bodies get drag 3. Grow and level-end sequences keep the drag they
            // already have.
            if (!growingUp && !levelFinished)
                rigid.drag = 3f;
        }

        // Keeps the walking speed fixed each step while the body is dynamic, so walking ignores
        // friction and drag.
        if (!this.GetDead() && walkActivated && rigid.bodyType == RigidbodyType2D.Dynamic)
        {
            float velocity = moveVelocity;
            if (!walkRight)
            {
                velocity = -moveVelocity;
            }
            rigid.velocity = new Vector2(velocity, rigid.velocity.y);
        }
			    
    }

    

    /// <summary>
    /// Unity does not call this itself, since its name is not OnTriggerEnter2D; it runs when other
    /// code passes in a collider. The branch is chosen by the collider's tag.
    /// </summary>
    public void TriggerEnter2D(Collider2D other)
    {
        if(!isDead) {
            if (other.CompareTag("Enemy"))
            {
                if (!isProtectedByStar)
                {
                    EnemyControllerBase enemy = other.GetComponent <EnemyControllerBase>();
                    if (!enemy.isDead() && !enemy.GetProtected())
                    {
                        // A stomp needs the player falling with the centres close enough. Enemies
                        // that can slide are kicked away from the player's side when paused and
                        // stopped when sliding; a moving slider, or any other enemy, falls through
                        // to the kill check.
                        if (this.isFalling() && isOverOtherObject(other.gameObject))
                        {   
                            bool killPlayer = false;
                            if (enemy.canSlide)
                            {
                                if (enemy.isPaused())
                                {
                                    if (transform.position.x >= other.transform.position.x)
                                    {
                                        enemy.Slide(true);
                                    } else
                                    {
                                        enemy.Slide(false);
                                    }
                                    JumpEnemy();
                                } else if (enemy.GetSliding())
                                {
                                    enemy.StopMovement();
                                    enemy.ResumeMovementInvoke();
                                    JumpEnemy();
                                } else
                                {
                                    killPlayer = true;
                                }
                            } else
                            {
                                killPlayer = true;
                            }

                            // A stompable enemy loses a life and the player bounces; otherwise an
                            // unprotected player is hurt, and the enemy may lose a life as well.
                            if (killPlayer && !enemy.GetProtected())
                            {
                                if (enemy.isKillable && enemy.isKillableByStomp)
                                {
                                    JumpEnemy();
                                    enemy.DecreaseLife();
                                } else if (!isProtected)
                                {
                                    if (enemy.decreaseLifeWhenCollidedWithPlayer)
                                    {
                                        enemy.DecreaseLife();
                                    }
                                    DecreaseLife();
                                }
                            }
                        }  else if (enemy.canSlide && enemy.isPaused())
                        {
                            GameManager.Instance.MusicManager.PlayEnemyStompSound();
                            if (transform.position.x >= other.transform.position.x)
                            {
                                enemy.Slide(true);
                            }
                            else
                            {
                                enemy.Slide(false);
                            }
                        }
                        else if (!isProtected)
                        {
                            if (enemy.decreaseLifeWhenCollidedWithPlayer)
                            {
                                if (enemy.DestroyImmediatelyAfterDie)
                                {
                                    enemy.DisableEnemy();
                                }
                                else {
                                    enemy.DecreaseLife();
                                }                               
                            }
                            DecreaseLife();
                        }
                    }
                } else
                {
                    // Under star protection the player is never hurt. Enemies flagged for contact
                    // damage are hurt, bosses lose a life, and other enemies killable this way
                    // flip and die.
                    EnemyControllerBase enemy = other.GetComponent<EnemyControllerBase>();
                    if (!enemy.isDead())
                    {
                        if (enemy.decreaseLifeWhenCollidedWithPlayer)
                        {
                            if (enemy.DestroyImmediatelyAfterDie)
                            {
                                enemy.DisableEnemy();
                            }
                            else
                            {
                                enemy.DecreaseLife();
                            }                           
                        }
                        if (enemy.isKillableWhenPlayerProtectedByStar)
                        {
                            if (enemy.isBoss)
                            {
                                enemy.DecreaseLife();
                            } else
                            {
                                enemy.DieFlipVertical(false);
                            }
                        }
                    }
                }
            }
            else if (other.CompareTag("Diamond"))
            {
                // Each pickup adds score through the menu controller and destroys the pickup;
                // coins also add one to the coin count.
                GameManager.Instance.gameMenusController.UpdateScoreText(350, false);
                AudioSource.PlayClipAtPoint(DiamondClip, Camera.main.transform.position);                
                Destroy(other.gameObject);
            }
            else if (other.CompareTag("Mushroom"))
            {
                GameManager.Instance.gameMenusController.UpdateScoreText(100, false);
                Destroy(other.gameObject);
                IncreaseLife();
            }
            else if (other.CompareTag("Shield"))
            {
                GameManager.Instance.gameMenusController.UpdateScoreText(250, false);
                Destroy(other.gameObject);
                StartProtectedByStar(0);
            }
            else if (other.CompareTag("Coin"))
            {
                GameManager.Instance.MusicManager.PlayCoinSound();
                GameManager.Instance.gameMenusController.UpdateCoinsText(1, false);
                GameManager.Instance.gameMenusController.UpdateScoreText(50, false);
                Destroy(other.gameObject);
            }
            else if (other.CompareTag("Trap"))
            {
                collidesWithTrap = true;
            }
            else if (other.CompareTag("Checkpoint"))
            {
                // Saves everything Start needs for a restart here, then removes the checkpoint so
                // it triggers only once and saves the coin count.
                GameManager.Instance.checkpointPosition = other.transform.position;
                GameManager.Instance.checkpointReached = true;
                GameManager.Instance.checkpointMaxMapBounds = GameManager.Instance.mapBoundsMax;
                GameManager.Instance.checkpointMinMapBounds = GameManager.Instance.mapBoundsMin;
                GameManager.Instance.checkpointExitedBonus = this.exitedBonus;
                GameManager.Instance.checkpointIsSwimming = this.isSwimming;
                GameManager.Instance.checkpointMovementVelocity = this.moveVelocity;
                GameManager.Instance.checkpointBackgroundSprites = backgroundObject.GetComponent<GameBackground>().GetSprites();
                GameManager.Instance.scoreCheckpoint = GameManager.Instance.score;
                if (GameManager.Instance.MusicManager.GetAudioClip() != null)
                {
                    GameManager.Instance.audioClipCheckpoint = GameManager.Instance.MusicManager.GetAudioClip();
                }
                Destroy(other.gameObject);
                PlayerPrefs.SetInt(StaticStrings.PrefsCoins, GameManager.Instance.coins);
            } else if (other.CompareTag("BonusEnter"))
            {
                // Only marks the pipe; entry happens when the player then squats in place.
                collidesWithBonusEnter = true;
                bonusEnterXPos = other.transform.position.x;
            } else if (other.CompareTag("BonusExit"))
            {
                collidesWithBonusExit = true;
                bonusEnterXPos = other.transform.position.x;
            } else if (other.CompareTag("BonusCloudsExit"))
            {
                ExitBonusBase(
                GameManager.Instance.bonusCloudsSpawn.x,
                GameManager.Instance.bonusCloudsSpawn.y);
            } else if (other.CompareTag("BonusBaloon"))
            {
                // Balloon ride: faces the player right, locks input and freezes the body. It then
                // lifts player and balloon together to y 14 over 2 s and calls MoveToClouds.
                Flip(false);
                SetJumpFrame();
                rigid.velocity = Vector2.zero;
                walkActivated = false;
                isEnteringBonus = true;
                rigid.bodyType = RigidbodyType2D.Kinematic;
                // The offsets hang a small or a big player at the right spot under the balloon.
                if (lifes == 1)
                {
                    transform.position = new Vector2(
                    other.transform.position.x - 0.9f,
                    other.transform.position.y - 2.48f);
                } else
                {
                    transform.position = new Vector2(
                    other.transform.position.x - 1.16f,
                    other.transform.position.y - 2.8f);
                }
                GameManager.Instance.MusicManager.PlayBaloonSound();
                iTween.MoveTo(gameObject, iTween.Hash(
                    "y", 14,
                    "time", 2f,
                    "easetype", iTween.EaseType.linear,
                    "oncomplete", "MoveToClouds"
                    ));

                // Keeps the vertical gap between balloon and player. For example, a balloon at y 5
                // above a player at 2.52 rises to 16.48.
                iTween.MoveTo(other.gameObject, iTween.Hash(
                    "y", (14 + (other.transform.position.y - transform.position.y)),
                    "time", 2f,
                    "easetype", iTween.EaseType.linear
                    ));
            } else if (other.CompareTag("FinishFlag") && !levelFinished)
            {
                GameManager.Instance.MusicManager.MuteMusic(true);
                GameManager.Instance.MusicManager.PlayFlagDownSound();
                // This reduces to player y minus flag y plus 7, i.e. the height of the player
                // above a point 7 below the flag origin. The bands above 8.5, 7, 5.5 and 4 give
                // 2500 down to 1000 points; anything else gives 500.
                float heightPos = transform.position.y - (other.transform.position.y - 7 + 10) + 10;

                // For example, with the flag at y -3, a player at y 2 gives 12 and earns 2500. A
                // player at -6 gives exactly 4, which is not above 4, so it earns 500.
                int scoreinterval = 0;
               
                if (heightPos > 8.5)
                {
                    GameManager.Instance.score = GameManager.Instance.score + 2500;
                    scoreinterval = 2500;
                } else if (heightPos > 7)
                {
                    GameManager.Instance.score = GameManager.Instance.score + 2000;
                    scoreinterval = 2000;
                }
                else if (heightPos > 5.5)
                {
                    GameManager.Instance.score = GameManager.Instance.score + 1500;
                    scoreinterval = 1500;
                }
                else if (heightPos > 4)
                {
                    GameManager.Instance.score = GameManager.Instance.score + 1000;
                    scoreinterval = 1000;
                }
                else
                {
                    GameManager.Instance.score = GameManager.Instance.score + 500;
                    scoreinterval = 500;
                }

                // Needs an object named "FinishScoreText". It is placed 3 above the player and
                // floats up 4 units over 1 s.
                ScoreText = GameObject.Find("FinishScoreText");
                ScoreText.GetComponent<Text>().text = "" + scoreinterval;

                ScoreText.transform.position = new Vector2(ScoreText.transform.position.x, transform.position.y + 3f);
                iTween.MoveTo(ScoreText, iTween.Hash(
                    "y", ScoreText.transform.position.y + 4f,
                    "time", 1f,
                    "easetype", iTween.EaseType.linear
                ));
                // After 1 s, iTween passes values from 1 down to 0 over 0.3 s to
                // UpdateScoreTextAlpha, which fades the text out.
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 1f,
                    "to", 0f,
                    "time", 0.3f,
                    "easetype", iTween.EaseType.linear,
                    "delay", 1f,
                    "onupdate", "UpdateScoreTextAlpha"
                ));

                // Needs an object named "WavingFlag"; LevelFinish moves it down the pole.
                flagObject = GameObject.Find("WavingFlag");
                LevelFinish(other.transform.position.x);
            }
        }
    }

    void UpdateScoreTextAlpha(float val)
    {
        ScoreText.GetComponent<Text>().color = new Color(1f, 1f, 1f, val);
    }

    /// <summary>
    /// Clears only the contact flags that the enter handler sets; pickups need no exit handling.
    /// </summary>
    public void TriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Trap"))
        {
            collidesWithTrap = false;
        } else if (other.CompareTag("BonusEnter"))
        {
            collidesWithBonusEnter = false;
        } else if (other.CompareTag("BonusExit"))
        {
            collidesWithBonusExit = false;
        }
    }


    /// <summary>
    /// Counts contact with "Physics" ground. On the first contact the player lands: the walk cycle
    /// resumes, or the player stops and shows the idle frame.
    /// </summary>
    public void TriggerEnter2DPlayerFeet(Collider2D other)
    {
        if (other.CompareTag("Physics") && !levelFinished && !isDead)
        {         
            IncreaseFeetContact();
            if (feetContact == 1)
            {
                if (walkActivated)
                {
                    WalkAnimation();
                }
                else
                {
                    rigid.velocity = new Vector2(0, rigid.velocity.y);
                    SetIdleFrame();
                }
            }
            // Touching the ground in water switches to the slower swim speed.
            if (isSwimming)
            {
                moveVelocity = moveVelocitySwimSlow;
                ChangeVelocity();
            }
        }
    }
    /// <summary>
    /// Restores contact when the count is 0 but the feet already overlap ground, for example after
    /// MoveToBonus reset the count.
    /// </summary>
    public void TriggerStay2DPlayerFeet(Collider2D other)
    {
        if (other.CompareTag("Physics") && !this.GetDead() && !isEnteringBonus && !isDead && feetContact == 0)
        {
            IncreaseFeetContact();
        }
    }

    /// <summary>
    /// Leaving ground in water switches back to the faster swim speed.
    /// </summary>
    public void TriggerExit2DPlayerFeet(Collider2D other)
    {
        if (other.CompareTag("Physics") && !this.GetDead() && !isEnteringBonus && !isDead)
        {
            DecreaseFeetContact();
            if (isSwimming)
            {
                moveVelocity = moveVelocitySwimFast;
                ChangeVelocity();
            }
        }
    }
   
}
