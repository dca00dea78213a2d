/*
 * Labels a rewind slider with the time in seconds it stands for, read each frame from the
 * Input_script on the MainCamera-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecallSliderAmountText : MonoBehaviour
{
    private Slider slider;
    private Text textComp;
    private Input_script input_script;
    public string local_global_text;

    // Use this for initialization
    private void Start()
    {
        input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        slider = GetComponentInParent<Slider>();
        textComp = GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {
        // 60f converts from fixedupdate frames to seconds
        float seconds = ((1 - slider.value) * input_script.GetPastFrames()) * (1f / 60f);
        // Slider value 0.25 with 600 past frames gives (0.75 × 600) / 60 = 7.5, shown as "7.5s".
        textComp.text = seconds.ToString("0.0") + "s";
    }
}
