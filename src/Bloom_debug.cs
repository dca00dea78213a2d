/*
 * Runtime debug panel that binds UI sliders to the bloom and color correction image effects and
 * shows their current values as text. Start copies each effect's values into its slider, and from
 * then on Update writes the sliders back into the effects every frame, so the sliders stay the
 * source of truth. Buttons toggle bloom and hide the panel.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class Bloom_debug : MonoBehaviour {

	// 把所有波特效的按钮都放在这个脚本里面

	public BloomOptimized bloomScript;
	public ColorCorrectionCurves colorCorrection_comp;

	public Slider slider1;
	public Slider slider2;
	public Slider slider3;
	public Slider slider4;

	public Slider colorCorrectionSlider;

	public Text values;

	public Button disableButton_comp;
	public Button hideUI_button_comp;

	float threshold;
	float intensity;
	float blurSize;

	// Use this for initialization
	void Start () {
		

		disableButton_comp.onClick.AddListener(Toggle_Bloom);
		hideUI_button_comp.onClick.AddListener(HideUI);

		// Seeding the sliders first keeps the first Update from overwriting the effect settings
		// with default slider values.
		slider1.value = bloomScript.threshold;
		slider2.value = bloomScript.intensity;
		slider3.value = bloomScript.blurSize;
		slider4.value = bloomScript.blurIterations;

		colorCorrectionSlider.value = colorCorrection_comp.saturation;


	}
	
	// Update is called once per frame
	void Update () {
		bloomScript.threshold = slider1.value;
		bloomScript.intensity = slider2.value;
		bloomScript.blurSize = slider3.value;
		// The slider is a float, so the cast truncates, for example 2.7 becomes 2 iterations.
		bloomScript.blurIterations = (int)slider4.value;

		colorCorrection_comp.saturation = colorCorrectionSlider.value;


		// The first four lines come from the sliders. Saturation is read back from the component
		// after it has been assigned.
		values.text = 
			"threshold: "+slider1.value
				+"\nintensity: "+slider2.value
				+"\nblurSize: "+slider3.value
				+"\niterations: "+slider4.value
				+"\nsaturaton: "+colorCorrection_comp.saturation;
	}

	public void Enable_Settings()
	{
		// Once HideUI deactivates this object, its Update stops pushing slider values, so another
		// object must call this to bring the panel back.
		gameObject.SetActive(true);
	}

	public void Toggle_Bloom()
	{
		bloomScript.enabled = !bloomScript.enabled;
	}

	public void HideUI()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Start adds no listener for this, so it has to be wired elsewhere.
	/// </summary>
	public void Toggle_ColorCorrection()
	{
		colorCorrection_comp.enabled = !colorCorrection_comp.enabled;
	}
}
