using UnityEngine;

/// <summary>
/// An enemy that walks sideways by its Rigidbody2D until it is stomped, kicked, shot or killed. A
/// canSlide enemy with lives left becomes a still shell that the player can kick away sliding.
/// </summary>
public class EnemyControllerBase : MonoBehaviour
{
    public int lifes = 1;
    public float moveVelocity = 3f;
    public float slideVelocity = 15f;
    public float protectedTime = 0.5f;
    public float resumeMovementDelay = 2f;

    public bool canSlide;
    public bool isKillable = true;
    public bool isKillableByStomp = true;
    public bool decreaseLifeWhenCollidedWithPlayer;
    public bool DestroyImmediatelyAfterDie;
    public bool isKillableWhenPlayerProtectedByStar = true;
    public bool isBoss;

    private Rigidbody2D rigid;
    private bool dead;
    private bool paused;
    private bool sliding;
    private bool isProtected;
    // -1 walks or slides left, 1 right.
    private float direction = -1f;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (dead)
        {
            return;
        }
        float velocity = moveVelocity;
        if (paused)
        {
            velocity = 0f;
        }
        else if (sliding)
        {
            velocity = slideVelocity;
        }
        rigid.velocity = new Vector2(direction * velocity, rigid.velocity.y);
    }

    public bool isDead()
    {
        return dead;
    }

    public bool GetProtected()
    {
        return isProtected;
    }

    public bool isPaused()
    {
        return paused;
    }

    public bool GetSliding()
    {
        return sliding;
    }

    public void Slide(bool left)
    {
        direction = left ? -1f : 1f;
        sliding = true;
        paused = false;
    }

    public void StopMovement()
    {
        paused = true;
        sliding = false;
        rigid.velocity = Vector2.zero;
    }

    public void ResumeMovementInvoke()
    {
        Invoke("ResumeMovement", resumeMovementDelay);
    }

    private void ResumeMovement()
    {
        paused = false;
    }

    /// <summary>
    /// Takes one life; the enemy is then protected for a moment so one touch takes one life.
    /// </summary>
    public void DecreaseLife()
    {
        if (dead || isProtected)
        {
            return;
        }
        lifes--;
        if (lifes <= 0)
        {
            DieFlipVertical(false);
            return;
        }
        if (canSlide)
        {
            StopMovement();
        }
        isProtected = true;
        Invoke("EndProtection", protectedTime);
    }

    private void EndProtection()
    {
        isProtected = false;
    }

    public void DisableEnemy()
    {
        dead = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Dies upside down, stops colliding and is removed a second later.
    /// </summary>
    public void DieFlipVertical(bool knockUp)
    {
        dead = true;
        transform.localScale = new Vector3(transform.localScale.x, -Mathf.Abs(transform.localScale.y), transform.localScale.z);
        GetComponent<Collider2D>().enabled = false;
        rigid.velocity = knockUp ? new Vector2(0f, 8f) : Vector2.zero;
        Destroy(gameObject, 1f);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        HitByProjectile(other.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        HitByProjectile(other.gameObject);
    }

    private void HitByProjectile(GameObject other)
    {
        BulletController bullet = other.GetComponent<BulletController>();
        if (bullet == null || dead || !isKillable)
        {
            return;
        }
        DecreaseLife();
        if (bullet.isActive)
        {
            bullet.Disable();
        }
    }
}
