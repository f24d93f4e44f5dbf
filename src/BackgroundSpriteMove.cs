/*
 * Keeps one of a pair of side-by-side background tiles in front of the camera, taking its sprite
 * from a shared GameBackground component. Awake measures the world width of this tile and of its
 * partner, Start picks back1 or back2 by the isForeground flag, and Update applies that choice
 * again whenever GameBackground swaps its sprites. LateUpdate moves this tile over to the far side
 * of secondBack once the camera is more than one tile width away. All of this is skipped while
 * Time.timeScale is zero.
 */
using UnityEngine;


public class BackgroundSpriteMove : MonoBehaviour
{
    private Camera cam;
    private bool wasLastRight = true;
    public GameObject secondBack;
    public GameObject BackgroundObject;
    public bool isForeground;
    private bool changedPosLastFrame;
    private SpriteRenderer render;
    private Vector3 lastPos;
    private GameBackground gameBack;

    void Start()
    {      
        render = GetComponent<SpriteRenderer>();
        gameBack = BackgroundObject.GetComponent<GameBackground>();
        if (isForeground)
        {
            render.sprite = gameBack.back1;
        }
        else
        {
            render.sprite = gameBack.back2;
        }
        cam = Camera.main;
        lastPos = transform.position;
    }

    private float sizeX;
     private float sizeXSecond;

    void Awake()
    {
         // Both widths are read in Awake from the sprite each renderer holds at that moment, which
         // is before Start assigns back1 or back2, and they are not read again.
         sizeX = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x * transform.localScale.x;
         sizeXSecond = secondBack.GetComponent<SpriteRenderer>().sprite.bounds.size.x * secondBack.transform.localScale.x;
    }
    void LateUpdate()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        // A positive span means the camera is to the right of this tile. Example: with sizeX 20,
        // the camera at 45 and the tile at 20, span is 25, which is more than 20. The tile then
        // moves to secondBack.x + sizeXSecond - 0.0625. With secondBack at 40 and width 20 that
        // puts it at 59.9375, next to its partner.
        float span = cam.transform.position.x - transform.position.x;

        if (Mathf.Abs(span) > sizeX)
        {
            if (span > 0)
            {
                // Both branches place the tile one partner width away from secondBack and overlap
                // the two tiles by 0.0625 units.
                transform.position = new Vector3(
                    secondBack.transform.position.x + sizeXSecond - 0.0625f,
                    transform.position.y,
                    transform.position.z);
            }
            else
            {
                transform.position = new Vector3(
                 secondBack.transform.position.x - sizeXSecond + 0.0625f,
                    transform.position.y,
                    transform.position.z);
            }
        }
        lastPos = transform.position;
    }
    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        // Checking every frame picks up changes made through setBonusBackground, resetBackground
        // or SetSprites, which change back1 and back2 without telling this component.
        if (isForeground)
        {
            if (render.sprite != gameBack.back1)
            {
                render.sprite = gameBack.back1;
            }
        }
        else
        {
            if (render.sprite != gameBack.back2)
            {
                render.sprite = gameBack.back2;
            }
        }
    }



}
