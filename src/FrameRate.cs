/*
 * When the Button on this object is clicked, sets the application's target frame rate to 30 or 60,
 * depending on the enum value chosen for this instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRate : MonoBehaviour
{
	public enum FramerateChoice{THIRTY, SIXTY};
    public FramerateChoice framerate;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(DetectButtonClick);
    }

    public void DetectButtonClick()
    {
		if (framerate == FramerateChoice.THIRTY)
		{
            Application.targetFrameRate = 30;
		}

        if (framerate == FramerateChoice.SIXTY)
        {
            Application.targetFrameRate = 60;
        }

    }
}
