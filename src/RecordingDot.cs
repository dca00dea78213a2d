/*
 * Caches the Image and prepares half-transparent red, fully transparent black and a one-second
 * threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordingDot : MonoBehaviour {

	Image imgComp;
	float timeThresh;
	float time;
	Color red;
	Color inviz;
	bool blink = true;

	void Start () {
		timeThresh = 1f;
		red = new Color (1f, 0, 0, 0.5f);
		inviz = new Color (0, 0, 0, 0);
		imgComp = GetComponent <Image>();
	}
}
