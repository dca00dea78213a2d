/*
 * Each frame, resets this object's RectTransform sizeDelta to zero, so its size always matches its
 * anchors.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour {

	RectTransform rect;

	void Start () {
		rect = GetComponent <RectTransform> ();
	}
	void Update () {
		rect.sizeDelta = new Vector2 (0, 0);
	}
}
