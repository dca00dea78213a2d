/*
 * CleanUI_Button clears the UI for recording: it hides the listed images, moves the text off
 * screen and widens both sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class pc_recording_mode : MonoBehaviour
{
	public Image[] hide_img_comps;
    public Text recallTextComp;
    public RectTransform slider0;
    public RectTransform slider1;

    // Use this for initialization
    void Start ()
    {
	
	}

    void Hide_All_ImgComps()
    {
        foreach (Image img in hide_img_comps)
        {
            img.color = Color.clear;
            img.enabled = false;
        }   
    }

    void Hide_TextComp()
    {
        // Pushed far off screen instead of disabled.
        recallTextComp.GetComponent<RectTransform>().anchoredPosition = new Vector2(10000f, 10000f);
    }

    void ExpandSlider()
    {
        // The sliders sit 300 units left and right of centre, each 500 wide.
        slider0.anchoredPosition = new Vector2(-300f, 75f);
        slider0.sizeDelta = new Vector2(500, 40);

        slider1.anchoredPosition = new Vector2(300f, 75f);
        slider1.sizeDelta = new Vector2(500, 40);
    }

    public void CleanUI_Button()
    {
        Hide_All_ImgComps();
        Hide_TextComp();
        ExpandSlider();
    }
}
