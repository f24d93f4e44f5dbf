/*
 * Fades out the Image on this object by lowering its alpha 0.03 each frame and disables the Image
 * once alpha reaches zero. Starting from alpha 1 this takes about 34 frames, so the time in
 * seconds depends on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneFadeOut : MonoBehaviour
{
    public float FadeOutSpeed;

    private Image FadeLayer;

    void Awake()
    {
        // This overrides any speed set in the Inspector.
        FadeOutSpeed = 0.03f;
        FadeLayer = GetComponent<Image>();
        FadeLayer.transform.localScale = new Vector3(1,1,1);

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (FadeLayer.color.a > 0)
        {
            FadeLayer.color = new Color(FadeLayer.color.r, FadeLayer.color.g, FadeLayer.color.b, FadeLayer.color.a - FadeOutSpeed);
        }
        else {
            FadeLayer.enabled = false;
            return;
        }



    }
}
