/*
 * At Start, copies the size and offset of the player's BoxCollider2D onto this object's collider,
 * then forwards trigger enter and exit events to PlayerController. Stay events are not forwarded.
 */
using UnityEngine;


public class PlayerTriggerController : MonoBehaviour
{
    private BoxCollider2D coll;

    public GameObject player;
    private PlayerController playerController;
    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
        coll = GetComponent<BoxCollider2D>();
        // Size and offset are copied once, so later changes to the player's collider are not
        // mirrored.
        coll.size = player.GetComponent<BoxCollider2D>().size;
        coll.offset = player.GetComponent<BoxCollider2D>().offset;
    }
    private void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        playerController.TriggerEnter2D(other);
    }
    void OnTriggerExit2D(Collider2D other)
    {
        playerController.TriggerExit2D(other);
    }
}
