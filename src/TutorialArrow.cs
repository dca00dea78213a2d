/*
 * On devices whose model name contains "iPad", moves this arrow to a fixed anchored position once
 * at start.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {
    RectTransform rect;
	void Start () {
        if (SystemInfo.deviceModel.Contains("iPad")) {
            rect = GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(-51.5f, -120);
        }
	}
	
	void Update () {
    }
}
