/*
 * Forwards trigger enter, stay and exit events from the player's feet collider to
 * PlayerController's separate feet handlers, keeping them apart from contacts on the body.
 */
using UnityEngine;

public class PlayerFeetController : MonoBehaviour
{
    public GameObject player;
    private PlayerController playerController;

    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        playerController.TriggerEnter2DPlayerFeet(other);
    }
    void OnTriggerExit2D(Collider2D other)
    {
        playerController.TriggerExit2DPlayerFeet(other);       
    }
    void OnTriggerStay2D(Collider2D other)
    {      
            playerController.TriggerStay2DPlayerFeet(other);      
    }
}
