/*
 * Lets a UI slider set the camera size. The choice is stored under the orthoSize preference and
 * shown beside a localized label that is refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamControlSlider : MonoBehaviour {
    Slider sliderComp;
    float savedCamSize = 8f;

    CameraControl camControl;
    public Text text;

	void Start () {
        sliderComp = GetComponent<Slider>();
        camControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
        // The label is first drawn from the slider's initial value; the saved size is applied
        // after, and it is 8 if none is stored.
        SetText(sliderComp.value);
        // PlayerPrefs
        savedCamSize = PlayerPrefs.GetFloat("orthoSize", savedCamSize);
        sliderComp.value = savedCamSize;
    }

    void SetText (float sliderValue) {
        string dispText = LocalizationJSONParser.Return_LocalizedText(
            LocalizationJSONParser.Content.UI, 90, PlayerPrefs.GetString("language")
            );
        // The "00.00" format pads to two integer digits, so 8 shows as 08.00.
        dispText += ": " + sliderValue.ToString("00.00");
        text.text = dispText;
    }

    void Update () {
        SetText(sliderComp.value);
    }

    public void SliderValueChanged () {
        camControl.camSize = sliderComp.value;
        // Both the current camera size and its minimum follow the slider.
        camControl.camSize_min = sliderComp.value;
        PlayerPrefs.SetFloat("orthoSize", sliderComp.value);
    }
}
