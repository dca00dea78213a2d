/*
 * Lets a gamepad move a highlight across a fixed set of UI buttons and press the highlighted one.
 * Awake checks once for joysticks, and Start caches each button's Image and Button. While a
 * joystick was found, Update repaints the highlights each frame, reads the stick to move the
 * shared index buttonNum, and fires the selected button on the first joystick button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller_buttons_script : MonoBehaviour {

    /// <summary>
    /// Set only in Awake from the list of joystick names; while it is false, Update does nothing at
    /// all.
    /// </summary>
    bool joystickConnected;
    public GameObject[] buttons_obj;

    Image[] buttons_imgComp;
    Button[] buttons_buttonComp;
    int buttonNum;
    Color highlighted_color, unHighlighted_color;

    /// <summary>
    /// Frames since the last move. With a limit of 10, a held stick steps once every 11 frames: the
    /// move resets this to 0, and the next move needs a value above 10.
    /// </summary>
    int joystickFrameCount;
    static int joystickFrameLimit = 10;

    // Use this for initialization
    void Awake() {
        if( Input.GetJoystickNames().Length > 0) {
            joystickConnected = true;
        }
        buttonNum = 0;        
    }

    void Start() {
        highlighted_color = new Color(1, 1, 1, 1);
        unHighlighted_color = new Color(1, 1, 1, 0.3f);        

        buttons_imgComp = new Image[ buttons_obj.Length];
        buttons_buttonComp = new Button[buttons_obj.Length];

        // Each entry needs an Image and a Button, because SetButtonHighlight and ListenToButton
        // index these arrays without null checks.
        for(int i=0; i < buttons_obj.Length; i++) {
            buttons_imgComp[i] = buttons_obj[i].GetComponent<Image>();
            buttons_buttonComp[i] = buttons_obj[i].GetComponent<Button>();
        }
    }

    void SetButtonHighlight() {
        for(int i=0; i < buttons_imgComp.Length; i++) {
            if(buttonNum == i) {
                buttons_imgComp[i].color = highlighted_color;
            } else {
                buttons_imgComp[i].color = unHighlighted_color;
            }
        }
    }


    // Update is called once per frame
    void Update() {
        if(joystickConnected) {
            SetButtonHighlight();
            ListenToStick();
            ListenToButton();
            joystickFrameCount += 1;
        }
    }

    void ListenToStick() {
         // Reset frame count if no stick input for the first time
        if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0) {
            // Letting go of the stick clears the delay, so the next push moves at once.
            joystickFrameCount = joystickFrameLimit+1;
        }

        if(joystickFrameCount > joystickFrameLimit) {
            // Right and down step forward, and left and up step back. A diagonal applies both axes
            // in the same frame, so right plus up cancels out.
            if (Input.GetAxis("Horizontal") > 0) {
                buttonNum += 1;
                joystickFrameCount = 0;
            }
            if (Input.GetAxis("Horizontal") < 0) {
                buttonNum -= 1;
                joystickFrameCount = 0;
            }
            if (Input.GetAxis("Vertical") > 0) {
                buttonNum -= 1;
                joystickFrameCount = 0;
            }
            if (Input.GetAxis("Vertical") < 0) {
                buttonNum += 1;
                joystickFrameCount = 0;
            }
        }   

        // Wraps in both directions: with 3 buttons, stepping forward from index 2 selects 0, and
        // stepping back from 0 selects 2.
        if( buttonNum >= buttons_imgComp.Length) {
            buttonNum = 0;
        } 
        if( buttonNum < 0) {
            buttonNum = buttons_imgComp.Length -1;
        }      
    }

    void ListenToButton() {
        if (Input.GetKeyDown(KeyCode.JoystickButton0)) {
          // Calls the onClick listeners directly, so the Button's interactable flag is not
          // checked.
          buttons_buttonComp[buttonNum].onClick.Invoke();     
        }
    }    
}
