/*
 * Eases a UI element toward its starting scale and position while the camera follows the player.
 * Otherwise it eases toward a zoomed state, three times larger and raised 0.5 units. Unscaled time
 * keeps the easing speed the same when Time.timeScale changes.
 */
using UnityEngine;

public class Terminal_Canvas_Elements : MonoBehaviour {

    /// <summary>
    /// Static, so every label shares one easing rate.
    /// </summary>
    private static float speedMultiplier = 3.0f;

    private CameraControl cam_control;
    private RectTransform rectTrans;
    private Vector3 origScale, zoomedScale;
    private Vector3 origPos, zoomedPos;
	// Use this for initialization
	void Start () {
        cam_control = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
        rectTrans = GetComponent<RectTransform>();

        origScale = rectTrans.localScale;
        zoomedScale = origScale * 3.0f;

        origPos = rectTrans.localPosition;
        zoomedPos = origPos + new Vector3(0.0f, 0.5f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
        if (cam_control.followPlayer) {
            // At 60 frames per second the factor is 3/60 = 0.05, so each frame covers 5% of the
            // remaining gap.
            rectTrans.localScale = Vector3.Lerp(rectTrans.localScale, origScale, Time.unscaledDeltaTime * speedMultiplier);
            rectTrans.localPosition = Vector3.Lerp(rectTrans.localPosition, origPos, Time.unscaledDeltaTime * speedMultiplier);
        } else {
            rectTrans.localScale = Vector3.Lerp(rectTrans.localScale, zoomedScale, Time.unscaledDeltaTime * speedMultiplier);
            rectTrans.localPosition = Vector3.Lerp(rectTrans.localPosition, zoomedPos, Time.unscaledDeltaTime * speedMultiplier);
        }
    }
}
