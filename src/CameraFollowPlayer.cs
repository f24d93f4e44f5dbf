/*
 * Sets a fixed-aspect orthographic projection, gives the resulting view width to GameManager, and
 * moves the camera sideways after a followed object while staying inside the map bounds. Each
 * LateUpdate it also shifts two background objects against the camera's movement, each at its own
 * speed, or places both under the camera after a large jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollowPlayer : MonoBehaviour
{ 
    public GameObject followedObject;
    public GameObject background1, background2;
    public float foregroundSpeed = .5f;
    public float backgroundSpeed = 0.9f;
    public bool followObject;
    public float moveWhenDistance = 5f;
    private float screenWidth;
    private float lastXPos;
    /// <summary>
    /// This fixed width-to-height ratio is used instead of the screen's own, so every display shows
    /// the same horizontal extent.
    /// </summary>
    private float aspect = 1.727272727f;
    private float orthographicSize;
    public bool StopDefaultFollow;

    void Start()
    {
        orthographicSize = Camera.main.orthographicSize;
        Camera.main.projectionMatrix = Matrix4x4.Ortho(
            -orthographicSize * aspect, orthographicSize * aspect,
            -orthographicSize, orthographicSize,
            Camera.main.nearClipPlane, Camera.main.farClipPlane);
		// Example: orthographicSize 5 gives a width of about 17.27 units. The camera then starts
		// at about 8.64, which puts the left edge of the view at mapBoundsMin 0.
		screenWidth = aspect * orthographicSize *2f;
        GameManager.Instance.cameraWidth = screenWidth;
        transform.position = new Vector3 (screenWidth/2f,transform.position.y,transform.position.z);
        GameManager.Instance.mapBoundsMin = 0f;
        lastXPos = transform.position.x;
    }

    void LateUpdate()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        if (followedObject != null && followObject)
        {
            var temp = transform.position;
            // The clamp keeps the view's edges between mapBoundsMin and mapBoundsMax.
            temp.x = Mathf.Clamp(followedObject.transform.position.x, GameManager.Instance.mapBoundsMin + screenWidth / 2, GameManager.Instance.mapBoundsMax - screenWidth / 2);
            transform.position = temp;
            // A jump larger than moveWhenDistance (5 by default) in one frame centres both layers
            // under the camera instead of scrolling them.
            if (Mathf.Abs(transform.position.x - lastXPos) > moveWhenDistance)
            {
                background1.transform.position = new Vector3(transform.position.x, background1.transform.position.y, background1.transform.position.z);
                background2.transform.position = new Vector3(transform.position.x, background2.transform.position.y, background2.transform.position.z);
            }
            else
            {
                // Each layer moves against the camera by its own factor. Example: when the camera
                // moves 1 unit right, background1 moves 0.9 units left and background2 moves 0.5
                // units left in world space.
                background1.transform.position = new Vector3(background1.transform.position.x - (transform.position.x - lastXPos) * backgroundSpeed, background1.transform.position.y, background1.transform.position.z);
                background2.transform.position = new Vector3(background2.transform.position.x - (transform.position.x - lastXPos) * foregroundSpeed, background2.transform.position.y, background2.transform.position.z);
            }

            lastXPos = transform.position.x;
        }


    }  
}
