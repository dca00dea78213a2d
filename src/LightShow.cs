/*
 * Sets the scene light's colour and intensity from the player's state. Each frame the hue is
 * derived from the player's x position and the light eases toward it. Intensity jumps to 0.4 when
 * the player is detected and eases back to 0.25. A dead player, or the one-second window after
 * Fail_MiniGame, forces full-intensity red, and EndingLighting stops any coroutines and pulses the
 * red light indefinitely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LightShow : MonoBehaviour 
{
    public float hue = 0.5f;
	private float newHue = 0.7f;
	private float colourChangeTimeAmount = 5f;
	private float r;
	private float g;
	private float b;

	private Light light_comp;

	private Color newColor;
	private Color blue;
	private Color purple;
	//value for testing colour lerping
	public float testLerpValue;
    public float saturation;
    public float value;

    Camera cam;
    Color camColor;

    public bool lightShow;

    CubeMover player_script;

    float counter = 0f;

    float lightIntensity_normal;
    float lightIntensity_detected;

    public bool robotDance;

    bool securityFail;

    Input_script input_script;

    void Awake () 
	{
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
        light_comp = GetComponent<Light>();
        light_comp.enabled = true;
        input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();

        // This also sets the detected intensity that CheckIfDetected uses, so it has to run before
        // the first Update.
        Set_ShadowSetting();
        
        if (gameObject.scene.name == "Infinite")
        {
            light_comp.shadows = LightShadows.Soft;
            light_comp.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
        }

        counter = 0;

        SetHue_BasedOn_Level();
        // hue is overwritten with newHue (0.7) right after the position-based value, so the light
        // starts at hue 0.7 and Update then eases it toward the position hue.
        hue = newHue;
        light_comp.color = Color.HSVToRGB(hue, saturation, value);
        lightIntensity_normal = 0.25f;
    }

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    public void Set_ShadowSetting()
    {
        light_comp.shadows = LightShadows.Soft;
        light_comp.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
        lightIntensity_detected = 0.4f;
    }

    void Update () 
	{
        if (securityFail || player_script.alive == false)
        {
            light_comp.color = Color.red;
            light_comp.intensity = 1;
        }
        else
        {
            if (robotDance)
            {
            }
            else
            {
                CheckIfDetected();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Start_ChangeColor();
            }
            SetHue_BasedOn_Level();
            // Lerp with t = deltaTime closes about 1/60 of the gap per frame at 60 fps, which
            // gives an exponential approach.
            light_comp.color = Color.Lerp(light_comp.color, Color.HSVToRGB(hue, saturation, value), Time.deltaTime * 1f);   
        }
	}

    void PerceivedBrightnessEquation()
	{
		float PLUM = 0.67f;

		float R = 0f;
		float G = 0f;
		float B = 0f;

		if (Random.value > 0.5f) 
		{
			R = Random.Range (0f, 0.5f);
			G = Random.Range (0.5f, 1f);
			// This solves 0.299R + 0.587G + 0.114B = 0.67 for B (Rec. 601 luma). For example, R
			// 0.4 and G 0.9 give B of about 0.19. R 0.2 and G 0.6 would need B of about 2.26, so R
			// is raised by 0.3 to 0.6 instead and B stays 0.
			if ((PLUM - 0.299f * R - 0.587f * G) / 0.114f > 1f) 
			{
				R = R + Random.Range (0.3f, 0.6f);
			} 
			else 
			{
				B = (PLUM - 0.299f * R - 0.587f * G) / 0.114f;
			}
		} 
		else 
		{
			R = Random.Range (0.5f, 1f);
			G = Random.Range (0f, 0.5f);
			if ((PLUM - 0.299f * R - 0.587f * G) / 0.114f > 1f) 
			{
				G = G + Random.Range (0.3f, 0.6f);
			} 
			else 
			{
				B = (PLUM - 0.299f * R - 0.587f * G) / 0.114f;
			}
		}

		light_comp.color = new Color (R, G, B);
        
	}

    public void Fail_MiniGame()
    {
        StartCoroutine(Fail_MiniGame_Coroutine());
    }

    IEnumerator Fail_MiniGame_Coroutine()
    {
		securityFail = true;
        // The wait is in real time, so the red flash lasts one second regardless of timeScale.
        yield return new WaitForSecondsRealtime(1);
		securityFail = false;
    }

	void RandomizeNewHue()
	{
		if (Random.Range (0f, 1f) > 0.5f) 
		{
			newHue = Random.Range (0.48f, 0.61f);
		} 
		else 
		{
			newHue = Random.Range (0.74f, 0.83f);
		}
	}

	void Old_New_Hue_DistanceCheck()
	{
		// Picks from the band opposite the current hue. A current hue between 0.61 and 0.74
		// matches neither branch, so newHue is kept.
		if (Mathf.Abs(hue - newHue) < 0.5f) 
		{ 
			if (hue >= 0.74f) 
			{
				newHue = Random.Range (0.48f, 0.61f);
			}
			if (hue <= 0.61f) 
			{
				newHue = Random.Range (0.74f, 0.83f);
			}
		}
	}

	IEnumerator ChangeColor()
	{
        SetHue_BasedOn_Level();

        float colorLerpCounter = 0;

		// t grows by 0.003 per step, so the loop runs 334 steps, each waiting fixedDeltaTime
		// seconds.
		while (colorLerpCounter < 1f) 
		{
			hue = Mathf.Lerp (hue, newHue, colorLerpCounter);
			colorLerpCounter += 0.003f;
			light_comp.color = Color.HSVToRGB(hue, saturation, value);
			yield return new WaitForSeconds (Time.fixedDeltaTime);
		}
	}

	void SetHue_BasedOn_Level()
	{
		// x = -150 maps to hue 0.48 and x = 1550 maps to 0.83; Mathf.Lerp clamps positions beyond
		// that range.
		float percentage = (player_script.transform.position.x + 150) / (1700);
		hue = Mathf.Lerp (0.48f, 0.83f, percentage);
	}

	public void Start_ChangeColor()
	{
        if (counter > 10f)
        {
            StartCoroutine(ChangeColor());
        }
	}

    void CheckIfDetected()
    {
        if (player_script.detected)
        {
            light_comp.intensity = lightIntensity_detected;
        }
        else
        {
            light_comp.intensity = Mathf.Lerp(light_comp.intensity, lightIntensity_normal, Time.deltaTime * 2f);
        }
    }

    public void ChangeColourChangeTimeAmount(float arg)
    {
        colourChangeTimeAmount = arg;
    }

	public void EndingLighting()
	{
		StopAllCoroutines ();
		light_comp.intensity = 1f;
        light_comp.color = Color.red;
        StartCoroutine(EndingLightShow());
	}

    IEnumerator EndingLightShow()
	{
		bool blah = true;
		float lightSineValue = 0;
		while (blah) 
		{
            lightSineValue += Time.deltaTime * 4;
            // Intensity oscillates between 0.3 and 0.7 at 4 radians per second, a period of about
            // 1.57 s.
            light_comp.intensity = 0.5f + (Mathf.Sin(lightSineValue) * 0.2f);
			yield return new WaitForEndOfFrame ();
		}
	}
}
