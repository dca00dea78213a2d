/*
 * Copies UI slider values into fields each frame and pushes them, scaled by a blend value, into
 * every listed material's shader properties, along with the position of the chosen attractor
 * transform. ResetValues and Shuffle work the other way: they set the fields to fixed defaults or
 * to random values and write them into the sliders, which Update reads back on the next frame. A
 * menu method also loads scene index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class VertMotion_script : MonoBehaviour
{
    public Material[] vertmotion_mats;
    /// <summary>
    /// Indexed by attractor_choice_num; the body-part slider's integer value selects which
    /// transform's position and name are used.
    /// </summary>
    public Transform[] attractor_choices;
    public Transform attractor_t;
	public float power;
    public float clamp;
    public float DistPower;
    public float extrudeAmount;

    [Range(0.0f, 1.0f)]
    public float BlendVal;
    public Text blendValText;

    [SerializeField]
    private Vector3 attractorPos;

    public Slider power_slider;
    public Slider clamp_slider;
    public Slider exp_slider;
    public Slider extrude_slider;
    public Slider blendSlider;

    public int attractor_choice_num;
    public Slider Attractor_bodypartSlider;
    public Text Attractor_bodypart_label;


    /// <summary>
    /// True only while ResetValues or Shuffle write the sliders; Update skips reading the sliders
    /// while it is set.
    /// </summary>
    private bool isResetting;

    public float a;
    public float x;
    public float b;

    // Use this for initialization
    void Start()
	{           
        ResetValues();
    }
	
	// Update is called once per frame
	void Update()
	{
        if (blendSlider != null && !isResetting)
        {
            BlendVal = blendSlider.value;
            power = power_slider.value;
            clamp = clamp_slider.value;
            DistPower = exp_slider.value;
            extrudeAmount = extrude_slider.value;
            // The cast truncates the slider value, so 6.9 selects index 6.
            attractor_choice_num = (int)(Attractor_bodypartSlider.value);
        }

        if (blendValText != null)
		{
            blendValText.text = BlendVal.ToString();
		}

        if (attractor_choice_num < attractor_choices.Length)
		{
            Attractor_bodypart_label.text = attractor_choices[attractor_choice_num].name;
        }
       

        foreach (Material m in vertmotion_mats)
		{
            if (attractor_choice_num < attractor_choices.Length)
            m.SetVector ("_AttractorLoc", attractor_choices[attractor_choice_num].position);
            // Each shader strength scales linearly from zero at BlendVal 0 to its full value at 1;
            // e.g. power 6.04 with BlendVal 0.5 sends 3.02.
            m.SetFloat ("_AttractorPower", Mathf.Lerp(0,power, BlendVal));
			m.SetFloat ("_DisplacementClamp", Mathf.Lerp(0,clamp, BlendVal));
			m.SetFloat ("_DistPower", Mathf.Lerp(0,DistPower, BlendVal));
			m.SetFloat ("_ExtrudeAmount", Mathf.Lerp(0,extrudeAmount, BlendVal));
            m.SetFloat ("_TextureBlendVal", BlendVal);
		}

	}

    public void ResetValues()
	{
        isResetting = true;
        BlendVal = 1f;
        power = 6.04f;
        clamp = .42f;
        DistPower = -85.8861f;
        extrudeAmount = .5f;
        attractor_choice_num = 6;

        // Slider.value clamps to each slider's range, so if a default lies outside that range,
        // Update reads back the clamped number.
        blendSlider.value = BlendVal;
        power_slider.value = power;
        clamp_slider.value = clamp;
        exp_slider.value = DistPower;
        extrude_slider.value = extrudeAmount;
        Attractor_bodypartSlider.value = attractor_choice_num;
        isResetting = false;
    }

    public void Shuffle()
	{
        isResetting = true;
        BlendVal = Random.value;
        power = Random.Range(-20f, 20f);
        clamp = Random.Range(-10f, 10f);
        DistPower = Random.Range(-100f, 100f);
        extrudeAmount = Random.Range(-0.2f, 0.2f);        
        // The float result is truncated to an int index.
        attractor_choice_num = (int)Random.Range(0f, 19f);

        blendSlider.value = BlendVal;
        power_slider.value = power;
        clamp_slider.value = clamp;
        exp_slider.value = DistPower;
        extrude_slider.value = extrudeAmount;
        Attractor_bodypartSlider.value = attractor_choice_num;
        isResetting = false;
    }

    void FixedUpdate()
	{
		
	}

    public void GoTo_MainMenu()
	{
        // Loads whichever scene sits at build index 0.
        SceneManager.LoadScene(0);
	}
}
