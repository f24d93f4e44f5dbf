/*
 * Drives a fired projectile whose behaviour is chosen by parts of its GameObject name: "Boom"
 * objects are bombs, "Fire_flame" and "Leaser" objects are short-lived beams, and any other name
 * is a fast bouncing shot. Start reads the player's facing from GameManager to set the horizontal
 * launch speed. FixedUpdate adds extra downward pull, holds a "Leaser" beam beside the player, and
 * removes shots that leave the camera view or lose speed. Collisions make shots and bombs hop
 * upward. A shot ends through Disable, which hides it and plays its particle system to the end; a
 * bomb stops, waits one second and then explodes through boomExplosion.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    [HideInInspector]
    public bool isActive;

    private Rigidbody2D rigid;
    private float initVelocity;
    private ParticleSystem explodeParticle;
    private bool particleStarted;
    private SpriteRenderer render;
    private bool ForceBoomMovementstop;
    public bool IsPlayerFlipped;
	
	private float velocity=25f;

    void Start()
    {
        render = GetComponent<SpriteRenderer>();
        rigid = GetComponent<Rigidbody2D>();
        explodeParticle = GetComponent<ParticleSystem>();
        // Beams are destroyed one second after they spawn, whatever they touch.
        if (gameObject.name.Contains("Fire_flame") || gameObject.name.Contains("Leaser"))
        {
            Invoke("DestroyObject", 1f);
        }
        if (gameObject.name.Contains("Boom"))
        {
            // A bomb that hits nothing is stopped after two seconds and explodes one second after
            // that.
            Invoke("StopBoomvelocity", 2f);
        }
        else
        {
            // Only shots get this 0.75 by 0.75 collider; bombs keep the collider size set on the
            // object.
            GetComponent<BoxCollider2D>().size = new Vector2(0.75f, 0.75f);         
        }
        // Example: with the player flipped, a shot starts at -25 and a bomb at -5 units per
        // second.
        if (GameManager.Instance.playerController.isFlipped())
        {
            if (gameObject.name.Contains("Boom"))
            {
                initVelocity = -5f;
            }
            else
            {
                initVelocity = -velocity;
            }
        }
        else
        {
            if (gameObject.name.Contains("Boom"))
            {
                initVelocity = 5f;
            }
            else
            {
                initVelocity = velocity;
            }
        }
        rigid.velocity = new Vector2(initVelocity, 0);
        isActive = true;
    }
    void Update()
    {

    }
    void FixedUpdate()
    {
        if (gameObject.name.Contains("Leaser"))
        {
            if (GameManager.Instance.playerController.isFlipped())
            {
                // Each physics step the laser is placed 4 units from the player on the side he
                // faces, keeping its own height.
                transform.position = new Vector3(GameManager.Instance.player.transform.position.x - 4, transform.position.y, transform.position.z);

            }
            else
            {
                transform.position = new Vector3(GameManager.Instance.player.transform.position.x + 4, transform.position.y, transform.position.z);

            }
        }

        if (gameObject.name.Contains("Fire_flame") || gameObject.name.Contains("Leaser"))
        {


            // Beams are held at zero velocity and skip the falling and cleanup rules below.
            rigid.velocity=new Vector2(0, 0);

            return;
        }
        // Extra pull applies only while falling: each physics step a shot loses 1.5 and a bomb 0.1
        // of vertical speed, so shots drop steeply and bombs drift down until they are stopped.
        if (rigid.velocity.y < 0)
        {
            if (gameObject.name.Contains("Boom"))
            {
                if (!ForceBoomMovementstop)
                {
                    rigid.velocity -= new Vector2(0f, 0.1f);
                }
            }
            else
            {
                rigid.velocity -= new Vector2(0f, 1.5f);
            }
        }

        if (!gameObject.name.Contains("Boom"))
        {
            // Once the explosion particles have finished, the hidden shot is removed.
            if (particleStarted && !explodeParticle.IsAlive())
            {
                DestroyObject();
                return;
            }
            // A shot more than half of cameraWidth from the camera centre is outside the view and
            // is destroyed.
            if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > GameManager.Instance.cameraWidth / 2)
            {
                DestroyObject();
            }
            else if (isActive)
            {
                // Any loss of horizontal speed counts as a hit, for example 25 falling to 24.9
                // after touching a wall. Disable then sets isActive to false, so this check cannot
                // fire again.
                if ((initVelocity > 0 && rigid.velocity.x < initVelocity) || (initVelocity < 0 && rigid.velocity.x > initVelocity)){
                    Disable();
                     } 
            }
        }

    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (gameObject.name.Contains("Fire_flame") || gameObject.name.Contains("Leaser"))
        {
           
            return;
        
        }
        if (gameObject.name.Contains("Boom"))
        {
            // A bomb stops for good when it touches an object whose tag contains
            // "PhysicsCollider". Other contacts bounce it up at 8 until it is stopped, and after
            // that they only hold it still.
            if (other.gameObject.tag.Contains("PhysicsCollider"))
            {
                StopBoomvelocity();
            }
            else
            {
                if (!ForceBoomMovementstop)
                {
                    rigid.velocity = new Vector2(rigid.velocity.x, 8f);
                }
                else
                {
                    rigid.velocity = new Vector2(0f, 0f);
                }
            }

        }
        else
        {
            // Shots bounce upward at 8 and keep their horizontal speed.
            rigid.velocity = new Vector2(rigid.velocity.x, 8f);
        }
    }
    public void Disable()
    {
        if (gameObject.name.Contains("Fire_flame") || gameObject.name.Contains("Leaser"))
        {
        
            return;
            }
        if (!gameObject.name.Contains("Boom"))
        {
            // The shot is made fully transparent and kinematic, so it stays in place while its
            // particles play.
            render.color = new Color(1, 1, 1, 0);
            isActive = false;
            rigid.isKinematic = true;
            rigid.velocity = Vector2.zero;
            explodeParticle.Play();
            particleStarted = true;
        }
        else
        {
            boomExplosion();
        }
    }
    public void StopBoomvelocity()
    {
        // A bomb is stopped once: the timed call and a later contact schedule no second explosion.
        if (ForceBoomMovementstop)
        {
            return;
        }
        ForceBoomMovementstop = true;

        rigid.velocity = new Vector2(0f, 0f);
        Invoke("boomExplosion", 1f);
    }
    public void boomExplosion()
    {
        GameManager.Instance.MusicManager.PlayExplosionSound();
        GetComponent<Animator>().Play("bombExposionAnimation");
        // The GameObject is removed one second after the explosion animation starts.
        Destroy(gameObject, 1f);
    }
    void DestroyObject()
    {
        // DestroyImmediate removes the object at once, which is why FixedUpdate returns right
        // after calling it.
        DestroyImmediate(gameObject);
    }

}
