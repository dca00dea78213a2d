/*
 * Draws a ring of radius hackDistanceThresh around this tripod and shows a rotate-button canvas
 * while the player stands inside it and the laser puzzle is unfinished. Update checks the puzzle
 * state each frame and hands control to HackUpdate, which sets ring colour, button visibility and
 * the indicator image's pulse. Pressing Fire1 while the canvas is shown goes through RotateChild,
 * which turns the child Reflector 90 degrees and plays the mirror sound.
 */
using UnityEngine;
using System.Linq;

public class Reflector_Tripod : MonoBehaviour {
	public LineRenderer hack_circleLR;
	public GameObject hackCircleSprite_obj;
	private float hackDistanceThresh = 2.5f;
	private hackButton hackButton_script;
	GameObject player;
	private static Vector3 hackCircleSpriteSizeVec = new Vector3(0.6f, 0.6f, 0.6f);
	public Reflector Reflector_child_script;
	private float hackPercentage;	// from 0 to 100
	private Color lineColor;
	public LaserOrig laser_orig_script;

	// reflector audio sound
	private AudioScript audioScript;

	// rotating button
	public GameObject button_canvas;
	private UnityEngine.UI.Image[] button_image_comps;
	private Color activeImageCol;
	private Color inactiveImageCol;

	void Start () {
		hack_circleLR.positionCount = 50;
		hack_circleLR.startWidth = 0.03f;
		hack_circleLR.endWidth = 0.03f;
		lineColor = new Color (1f, 1f, 1f, 0.3f);
		hack_circleLR.startColor = lineColor;
		hack_circleLR.endColor = lineColor;
		// Step angle uses positionCount - 1 (49 steps for 50 points), so point 49 lands at 2π on
		// top of point 0 and the ring closes.
		float theta = (2f * Mathf.PI) / (hack_circleLR.positionCount - 1f);

		for (int i = 0; i < hack_circleLR.positionCount; i++) {
			Vector3 vtx = new Vector3 (Mathf.Sin (theta * i) * hackDistanceThresh, 0.07f, Mathf.Cos (theta * i) * hackDistanceThresh);
			hack_circleLR.SetPosition (i, vtx);
		}

		player = GameObject.FindGameObjectWithTag ("Player");
		hackButton_script = GameObject.FindGameObjectWithTag ("hackButton").GetComponent<hackButton>();

		audioScript = GameObject.FindGameObjectWithTag ("AudioFolder").GetComponent<AudioScript> ();
			
		// Gathered before the canvas is deactivated on the next line, because the default
		// GetComponentsInChildren skips inactive children.
		button_image_comps = GetComponentsInChildren<UnityEngine.UI.Image>();
		button_canvas.SetActive (false);
		button_canvas.transform.localPosition = new Vector3 (0, 4.2f, 0);

		print (button_image_comps.Length);
		activeImageCol = new Color (1, 1, 1, 1);
		inactiveImageCol = new Color (1, 1, 1, 0.4f);
		foreach (UnityEngine.UI.Image img in button_image_comps) {
			img.color = activeImageCol;
		}
		// The first image found is hidden. Index 1 is the image HackUpdate recolours, so at least
		// two images are required.
		button_image_comps [0].color = Color.clear;
	}

	void Update () {
		if (laser_orig_script.Laser_Puzzle_Complete() == false) {
			hackCircleSprite_obj.SetActive(true);
			HackUpdate ();
		} else {
			hack_circleLR.startColor = Color.clear;
			hack_circleLR.endColor = Color.clear;
			hackCircleSprite_obj.SetActive (false);
			hackPercentage = 0;
			button_canvas.SetActive (false);
		}
			
		// Checked after the puzzle branch, so it uses the canvas state set this frame. Fire1
		// anywhere on screen rotates while the canvas is visible.
		if (button_canvas.activeSelf && Input.GetButtonDown ("Fire1")) {
			RotateChild ();
		}
	}

	void HackUpdate(){

		// check if player/hackButton is in radius (hackDistanceThresh)
		float distance = Vector3.Distance (transform.position, player.transform.position);
		// Sprite scale is 0.6 × hackPercentage / 80 per axis. For example, 40 gives 0.3, and 0
		// shrinks the sprite to nothing.
		hackCircleSprite_obj.transform.localScale = hackCircleSpriteSizeVec * hackPercentage / 80f;

		// Uses the same radius as the drawn ring, so being inside the visible circle matches this
		// test.
		if (distance < hackDistanceThresh) {

			hack_circleLR.startColor = lineColor;
			hack_circleLR.endColor = lineColor;

			if (hackButton_script.pressed) {
			}

			button_canvas.SetActive (true);
			if (Reflector_child_script.return_rotating ()) {
				// Time.time minus its nearest integer lies in [-0.5, 0.5), which gives -3 to 3
				// after ×6. At time 10.2 this is 1, which is odd, so the dimmer colour is used. At
				// 10.7 it is -1, and C# gives -1 % 2 = -1, so it is also dimmer. This makes the
				// indicator flicker several times a second while the reflector turns.
				int halfmoon = (int)((Time.time - Mathf.Round(Time.time)) * 6);
				if (halfmoon % 2 == 0) {
					button_image_comps [1].color = inactiveImageCol;
				} else {
					// Multiplying the colour scales alpha too: (0.6, 0.6, 0.6, 0.24).
					button_image_comps [1].color = inactiveImageCol * 0.6f;
				}
			} else {
				button_image_comps [1].color = activeImageCol;
			}
		} else {
			hack_circleLR.startColor = Color.clear;
			hack_circleLR.endColor = Color.clear;
			hackPercentage = 0;
			button_canvas.SetActive (false);
		}

		// Crossing 100 resets the counter and performs the same rotation and sound as RotateChild.
		if (hackPercentage > 100) {
			hackPercentage = 0;
			Reflector_child_script.Rotate90Deg ();
			audioScript.PlayMirrorSound ();
		}
	}

	public void RotateChild(){
		Reflector_child_script.Rotate90Deg ();
		audioScript.PlayMirrorSound ();
	}
}
