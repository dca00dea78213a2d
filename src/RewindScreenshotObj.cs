/*
 * Keeps a rolling visual history of the main camera's view. After 5 real seconds, a coroutine
 * repeatedly aligns this camera with the main camera, copies its RenderTexture into a new
 * Texture2D, and stores it with a cumulative timestamp in 240-slot arrays. When the slots fill up,
 * every other frame is discarded and the capture interval doubles, so the buffer covers the whole
 * run at an ever coarser rate. After each capture it publishes the oldest-to-newest run, minus the
 * newest frame, as textureArray_omitNew.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewindScreenshotObj : MonoBehaviour {

	public float[] numArray;
	public Texture2D[] textureArray;
	public Texture2D[] textureArray_omitNew;
	public RenderTexture thisCamRT;
	GameObject mainCamera;
	Camera thisCam_comp;
	Camera mainCam_comp;
	public float planeTextureNum_float;
	public int planeTextureNum;
	public SpriteRenderer sr;
	Material newMat;

	private int frameCount = 240;

	void Start () {
		numArray = new float[frameCount];
		textureArray = new Texture2D[frameCount];
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		mainCam_comp = mainCamera.GetComponent<Camera> ();
		thisCam_comp = GetComponent<Camera> ();
		thisCam_comp.targetTexture = thisCamRT;
		StartCoroutine (SaveScreenshot ());
	}
	void Update () {
		
	}

	IEnumerator SaveScreenshot(){
		bool running = true;
		float waitTime = 0.03f;
		float counter = 0;
		int arrayNum = 0;
		yield return new WaitForSecondsRealtime (5f);
		while (running) {

			transform.position = mainCamera.transform.position;
			transform.rotation = mainCamera.transform.rotation;
			thisCam_comp.orthographicSize = 14;
			// store position within record array
			counter += waitTime;
			// The timestamp is the sum of nominal intervals, not measured time.
			numArray [arrayNum] = counter;


			// camera shot saving
			RenderTexture currentActiveRT = RenderTexture.active;
			// ReadPixels reads from the active RenderTexture, so this camera's target is made
			// active for the copy and the previous one is restored afterwards.
			RenderTexture.active = thisCamRT;
			Texture2D newTexture = new Texture2D(thisCamRT.width, thisCamRT.height);
			newTexture.ReadPixels(new Rect(0, 0, thisCamRT.width, thisCamRT.height), 0, 0);
			newTexture.Apply();
			textureArray [arrayNum] = newTexture;
			//Reset to standard rendertexture
			RenderTexture.active = currentActiveRT;



			// after the whole array is full
			arrayNum++;
			// With 240 slots, slot 239 is destroyed first. Then for i = 1..119, slot i takes slot
			// 2i and the texture at 2i-1 is destroyed. Slots 0..119 end up holding old entries 0,
			// 2, …, 238, writing resumes at 120, and the interval goes from 0.03 to 0.06. Slots
			// 120..239 keep their old, smaller timestamps until they are overwritten.
			if (arrayNum == numArray.Length) {

				Destroy (textureArray [numArray.Length - 1]);
				for (int i = 1; i < numArray.Length / 2; i++) {
					Destroy (textureArray [i * 2 - 1]);
					numArray [i] = numArray [i * 2];
					textureArray [i] = textureArray [i * 2];
				}
				arrayNum = numArray.Length / 2;
				waitTime *= 2;


			}

			// Two half waits add up to one interval, with the published copy refreshed between
			// them.
			yield return new WaitForSecondsRealtime (waitTime / 2);

			int count = 0;
			// Counts pairs while timestamps rise, stopping at the first non-increase: the
			// unwritten zeros or the stale smaller values after compaction. With timestamps 0.03,
			// 0.06, 0.09 and then 0, count is 2, so the newest frame is left out.
			for (int i = 0; i < numArray.Length - 1; i++) {
				if ( numArray[i] < numArray[i+1] ) {
					count = count + 1;
				} else {
					break;
				}

			}
			textureArray_omitNew = new Texture2D[count];
			for (int i = 0; i < textureArray_omitNew.Length; i++) {
				textureArray_omitNew [i] = textureArray[i];
			}


			yield return new WaitForSecondsRealtime (waitTime / 2);
		}
	}
}
