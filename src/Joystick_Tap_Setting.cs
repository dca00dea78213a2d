/*
 * A settings button that switches the joystick preference between 1 (virtual joystick) and 0 (tap
 * to move). It shows child 1 or child 2 to match, tells the main camera's Input_script to apply
 * the mode, and then replaces the label with localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class joystick_tap_setting : MonoBehaviour
{

    Text textComp;
    Button buttonComp;
    public ToggleUI_script AutoHackButton_SettingToggle;
    void Start()
    {
        textComp = GetComponentInChildren<Text>();
        buttonComp = GetComponent<Button>();

        buttonComp.onClick.AddListener(Pressed);

        textComp.text = (PlayerPrefs.GetInt("joystick") == 1) ? "VIRTUAL JOYSTICK" : "TAP TO MOVE";

        // These checks read the English label set just above, so they must run before
        // SetProperText replaces it with localized text.
        transform.GetChild(1).gameObject.SetActive((textComp.text == "VIRTUAL JOYSTICK"));
        transform.GetChild(2).gameObject.SetActive((textComp.text != "VIRTUAL JOYSTICK"));
        SetProperText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Pressed()
    {
        // The label is chosen from the value before it is flipped below, so it names the new mode.
        string newLabel = (PlayerPrefs.GetInt("joystick") == 1) ? "TAP TO MOVE" : "VIRTUAL JOYSTICK";

        textComp.text = newLabel;

        transform.GetChild(1).gameObject.SetActive(newLabel == "VIRTUAL JOYSTICK");
        transform.GetChild(2).gameObject.SetActive(newLabel != "VIRTUAL JOYSTICK");


        // One minus the value turns 0 into 1 and 1 into 0.
        PlayerPrefs.SetInt("joystick", 1 - PlayerPrefs.GetInt("joystick"));

        if (GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            Input_script camInput = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
            if (camInput != null)
            {
                camInput.Set_Joystick_OR_Tap();
            }
        }

        SetProperText();
    }

    public void SetProperText()
    {

        if (PlayerPrefs.GetInt("joystick") == 1)
        {
            textComp.text = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 5, PlayerPrefs.GetString("language"));
        }
        else
        {
            textComp.text = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 4, PlayerPrefs.GetString("language"));
        }
    }
}
