/*
 * Stores the image's starting color so that pausing can make it fully transparent and unpausing
 * can restore it. Images under a parent whose name contains MobileSingleStickControl are flagged
 * as joystick elements.
 */
using UnityEngine;
using UnityEngine.UI;
public class Pause_Opacity : MonoBehaviour 
{
    Image img_comp;
    Color origColor;
    Color invizColor;
    public bool is_joystickElement;
	// Use this for initialization
	void Start () 
    {
        img_comp = GetComponent<Image>();
        origColor = img_comp.color;
        invizColor = Color.clear;

        if(transform.parent.name.Contains("MobileSingleStickControl"))
        {
            is_joystickElement = true;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    public void Set_PauseColor()
    {
        img_comp.color = invizColor;
    }

    public void Set_UnPauseColor()
    {
        img_comp.color = origColor;
    }
}
