/*
 * Lets a joystick drive a loader screen's slider and buttons, but only if a joystick was listed at
 * Awake. Horizontal stick pushes step buttonNum up or down, clamped to the slider's range, and the
 * slider shows the result each frame. Joystick button 0 clicks play and button 1 clicks back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoaderControllerSupport : MonoBehaviour
{

    static int joystickFrameLimit = 10;
    bool joystickConnected;
    public Slider sliderComp;
    int buttonNum;
    int joystickFrameCount;
    public Button backButton_buttonComp;
    public Button playButton_buttonComp;


    private void Awake()
    {
        buttonNum = 1;
        if (Input.GetJoystickNames().Length > 0)
        {
            joystickConnected = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (joystickConnected)
        {
            ListenToStick();
            ListenToButtons();
            sliderComp.value = buttonNum;
            joystickFrameCount++;
        }
    }

    void ListenToStick()
    {
        if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
        {
            // With the stick centred, the counter is pushed past the limit, so the next push acts
            // at once. A held push repeats only after the counter climbs past 10 again, about
            // every 11 frames.
            joystickFrameCount = joystickFrameLimit + 1;
        }
        if (joystickFrameCount > joystickFrameLimit)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                buttonNum++;
                joystickFrameCount = 0;
                print("hi");
            }
            if (Input.GetAxis("Horizontal") < 0)
            {
                buttonNum--;
                joystickFrameCount = 0;
            }
        }

        // Clamping after the step keeps the value handed to the slider within its bounds.
        if (buttonNum > (int)sliderComp.maxValue)
        {
            buttonNum = (int)sliderComp.maxValue;
        }
        if (buttonNum < (int)sliderComp.minValue)
        {
            buttonNum = (int)sliderComp.minValue;
        }

    }

    void ListenToButtons()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            playButton_buttonComp.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            backButton_buttonComp.onClick.Invoke();
        }
    }


}
