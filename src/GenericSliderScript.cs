using UnityEngine;
using UnityEngine.UI;

public class GenericSliderScript : MonoBehaviour {

    // attach to generic slider
    // made for audio sliders, that needs a represenation of what number is

    public Slider slider;
    public Text[] text;

	// Use this for initialization
	void Start () {
        slider = GetComponent<Slider>();
        text = GetComponentsInChildren<Text>();
        text[2].text = slider.minValue.ToString();
        text[3].text = slider.maxValue.ToString();
    }
	
	// Update is called once per frame
	void Update () {
        text[0].text = slider.value.ToString();
	}
}
