/*
 * Handles the bomb, flame and laser buttons. Start finds each button's Image by tag. On a click,
 * if that weapon's count in GameManager is below 1 and unlimited weapons are off, the button is
 * dimmed to half alpha and nothing fires. Otherwise it is made opaque again and the matching
 * PlayerController shot is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class rac_btn : MonoBehaviour {

    Image bomb_Button_IMG;
    Image Fire_Button_IMG;
    Image Leaser_Button_IMG;

    // Use this for initialization
    void Start () {

        // An active object with each tag must exist when Start runs, or the lookup returns null
        // and GetComponent fails.
        bomb_Button_IMG = GameObject.FindGameObjectWithTag("bomb_Button").GetComponent<Image>();
        Fire_Button_IMG = GameObject.FindGameObjectWithTag("Fire_Button").GetComponent<Image>();
        Leaser_Button_IMG = GameObject.FindGameObjectWithTag("Leaser_Button").GetComponent<Image>();
    }

    public void C_btn_Clicked () {

            if (GameManager.Instance.BombVal < 1 && !StaticStrings.UnlimitedWeapons)
            {
                bomb_Button_IMG.color = new Color(255,255,255,0.5f);
            }
            else
            {
                // Color channels above 1 render as 1, so this shows plain white at full opacity.
                bomb_Button_IMG.color = new Color(255, 255, 255, 255f);
                GameManager.Instance.playerController.Shot_Boom();
            }
        
    }

    public void F_btn_Clicked () {

        if (GameManager.Instance.FlameVal < 1 && !StaticStrings.UnlimitedWeapons)
        {
            Fire_Button_IMG.color = new Color(255, 255, 255, 0.5f);
        }
        else
        {
            Fire_Button_IMG.color = new Color(255, 255, 255, 255f);
            GameManager.Instance.playerController.Shot_Fire_flame();
        }

    }

    public void L_btn_Clicke()
    {
        if (GameManager.Instance.LeaserVal < 1 && !StaticStrings.UnlimitedWeapons)
        {
            Leaser_Button_IMG.color = new Color(255, 255, 255, 0.5f);
        }
        else
        {
            Leaser_Button_IMG.color = new Color(255, 255, 255, 255f);
            GameManager.Instance.playerController.Shot_Leaser();
        }
    }
}
