/*
 * Animates a face. Every frame each jaw piece is placed at a random point between its rest
 * position and an open position 3 local units away. That gives a chattering mouth. A blink
 * coroutine moves the four eyelid objects to closed heights and back, then waits 1 to 5 seconds
 * and starts itself again. A helper averages the absolute value of 256 output samples from the
 * audio source.
 */
using UnityEngine;
using System.Collections;

public class FaceMovement : MonoBehaviour {

	private AudioSource aud;
	private float[] spectrum = new float[256];

	public GameObject mouthLow;
	public GameObject mouthHigh;

	Vector3 mouthLow_def;
	Vector3 mouthLow_open;

	Vector3 mouthHigh_def;
	Vector3 mouthHigh_open;

	public GameObject eyeLHigh;
	public GameObject eyeLLow;

	public GameObject eyeRHigh;
	public GameObject eyeRLow;

	float eyeHighOpenL;
	float eyeHighClosedL;

	float eyeLowOpenL;
	float eyeLowClosedL;

	float eyeHighOpenR;
	float eyeHighClosedR;
	float eyeLowOpenR;
	float eyeLowClosedR;

	// Use this for initialization
	void Start () {
		mouthLow_def = mouthLow.transform.localPosition;
		// The lower jaw opens downward and the upper jaw upward. Only the local Y offset differs
		// from rest.
		mouthLow_open = mouthLow.transform.localPosition + new Vector3(0f,-3f,0f);

		mouthHigh_def = mouthHigh.transform.localPosition;
		mouthHigh_open = mouthHigh.transform.localPosition + new Vector3(0f,3f,0f);

		// Only these Y heights are kept. The X and Z of each eyelid target are written directly in
		// Blink.
		eyeHighOpenL = -5.065393e-16f;
		eyeHighClosedL = -1.4f;

		eyeLowOpenL = -3.038762f;
		eyeLowClosedL = -1.43f;


		eyeHighOpenR = 0.61455f;
		eyeHighClosedR = -2.09f;

		eyeLowOpenR = -2.311f;
		eyeLowClosedR = -0.35f;

		StartCoroutine(Blink());
	}
	
	// Update is called once per frame
	void Update () {
		// Each jaw draws its own random value, so the two rarely open the same amount. At 0.5 the
		// lower jaw sits 1.5 units below rest.
		mouthLow.transform.localPosition = Vector3.Lerp (mouthLow_def, mouthLow_open, Random.value);
		mouthHigh.transform.localPosition = Vector3.Lerp (mouthHigh_def, mouthHigh_open, Random.value);
	}





	/// <summary>
	/// Reads channel 0 of the source's output and returns the mean magnitude. Silence gives 0.
	/// </summary>
	float GetAveragedVolume ()
	{
		float[] data = new float[256];
		float a = 0;
		
		aud.GetOutputData (data, 0);
		
		foreach (float s in data) 
		{
			a += Mathf.Abs(s);
		}
		
		return a/256;
	}

	IEnumerator Blink()
	{
		float counter = 0f;

		while (counter < 1f)
		{
			// Each step lerps from the current position, not from the start. With t growing by 0.1
			// per frame, the lid eases toward the target over about ten frames.
			eyeLHigh.transform.localPosition = Vector3.Lerp(eyeLHigh.transform.localPosition,new Vector3(-8.980788f,eyeHighClosedL,0f),counter);
			eyeLLow.transform.localPosition = Vector3.Lerp (eyeLLow.transform.localPosition,new Vector3(-8.876785f,eyeLowClosedL,0),counter);

			eyeRHigh.transform.localPosition = Vector3.Lerp (eyeRHigh.transform.localPosition,new Vector3(-6.291748f,eyeHighClosedR,-6.739602f),counter);
			eyeRLow.transform.localPosition = Vector3.Lerp (eyeRLow.transform.localPosition,new Vector3(-5.66086f,eyeLowClosedR,-6.781641f),counter);

			counter += 0.1f;

			yield return new WaitForEndOfFrame();
		}

		// The counter is reset so the opening pass takes the same number of steps as the closing
		// one.
		counter = 0f;

		while (counter < 1f)
		{
			eyeLHigh.transform.localPosition = Vector3.Lerp(eyeLHigh.transform.localPosition,new Vector3(-8.980788f,eyeHighOpenL,0f),counter);
			eyeLLow.transform.localPosition = Vector3.Lerp (eyeLLow.transform.localPosition,new Vector3(-8.876785f,eyeLowOpenL,0),counter);

			eyeRHigh.transform.localPosition = Vector3.Lerp (eyeRHigh.transform.localPosition,new Vector3(-6.291748f,eyeHighOpenR,-6.739602f),counter);
			eyeRLow.transform.localPosition = Vector3.Lerp (eyeRLow.transform.localPosition,new Vector3(-5.66086f,eyeLowOpenR,-6.781641f),counter);
			
			counter += 0.1f;
			
			yield return new WaitForEndOfFrame();
		}

		// The random pause between 1 and 5 seconds keeps the blinks from falling into a regular
		// rhythm.
		yield return new WaitForSeconds(Random.Range(1f,5f));

		yield return null;

		// Starting a fresh coroutine ends this one and repeats the cycle for as long as the object
		// runs coroutines.
		StartCoroutine(Blink());
	}
}
