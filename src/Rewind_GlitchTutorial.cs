/*
 * Runs a rotating pickup that pauses the game to show a rewind tutorial. After a random delay it
 * becomes ready. On player contact it freezes time, turns on the camera blur and zooms the
 * tutorial canvas in. SetWatched undoes the pause, zooms the canvas out, dims the object, and
 * re-arms it only once the player has moved 3 units away. RewindTutorial_Coroutine scripts a
 * longer sequence: it holds time frozen until watched, restarts from this position, then steers
 * the robot's targets and the rewind limits each 0.03 s until the player reaches x ≥ -13.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using UnityStandardAssets.ImageEffects;

public class Rewind_GlitchTutorial : MonoBehaviour {


	private float zAngle = 0;
	private GameObject player;
	private CubeMover player_script;

	public GameObject rewindEnemy;
	public GameObject enemyBody;
	public GameObject cyclopsBot3;
	public enemySc enemySc_script;
	[SerializeField] Transform beginningCheckpoint_t;

	

	bool interacted;
	private MeshRenderer mr;
	private BoxCollider b_collider;
	public Transform enemySc_target0;
	public Transform enemySc_target1;
	public GameObject rewind_tuto_arrowGroup;

	public GameObject rewind_tuto_ghost;
	public GameObject rewind_tuto_moveback_ghost;
	public Text rewind_tuto_ghost_textBox;
	public GameObject rewind_tuto_ghost_rewindImg_obj;
	private bool dialogChanged;

	public GameObject dottedArea;

	private Input_script input_script;

	public GameObject rewindTutoCanvas;
	private RectTransform canvasChild_rt;
	bool tutorialGraphicWatched;
	public Image_loop_tutorial tuto_img_loop;

	Material mat;
	Color activeColor;
	Color inactiveColor;
	bool ready = false;
	Blur blurComp;

	void Awake() {
		// starts out invisible

		canvasChild_rt = rewindTutoCanvas.transform.GetChild (0).GetComponent<RectTransform> ();
		// Set in Awake so the first zoom starts from invisible, even though Start is delayed.
		canvasChild_rt.localScale = Vector3.zero;

	}

	/// <summary>
	/// Start is a coroutine. ready stays false for 1–2 s plus up to 1 more second, so
	/// OnTriggerEnter is ignored until mat and blurComp exist.
	/// </summary>
	IEnumerator Start(){
		yield return new WaitForSecondsRealtime (UnityEngine.Random.Range (1f, 2f));
		mr = GetComponent<MeshRenderer>();
		// Works on a copy assigned back to the renderer, so the colour swaps below change only
		// this object.
		mat = Instantiate(mr.material);
		activeColor = new Color (1, 1, 1, 1);
		inactiveColor = new Color (1, 1, 1, 0.25f);
		mat.SetColor ("_Color", activeColor);
		mr.material = mat;

		yield return new WaitForSecondsRealtime (UnityEngine.Random.value);
		blurComp = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Blur >();
		ready = true;

	}

	void Update(){
		// Uses scaled time at 75°/s, so the spin halts while timeScale is 0.
		zAngle += Time.deltaTime * 75;
		gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, 0, zAngle);
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Player" && !interacted && ready) {
			interacted = true;
			Time.timeScale = 0.000f;
			// Cancels any pending Wait_For_Ready or a previous zoom's 5 s wait, so neither can
			// flip ready or interacted during the new pause.
			StopAllCoroutines ();
			StartCoroutine (Zoom_RewindCanvasSize (true));
			blurComp.enabled = true;
		}
	}

	IEnumerator Zoom_RewindCanvasSize(bool increase){
		Vector3 start_Scale = increase ? Vector3.zero : Vector3.one * 2.52f;
		Vector3 end_Scale = increase ? Vector3.one * 2.52f : Vector3.zero;
		if (increase) {
			rewindTutoCanvas.SetActive (true);
		}
		// Steps by unscaled time ×5, so the zoom takes about 0.2 s even with time frozen. The loop
		// can end with t just under 1, so the final scale is set explicitly after it.
		for (float t = 0; t <= 1f; t += Time.unscaledDeltaTime * 5) {
			canvasChild_rt.localScale = Vector3.Lerp (start_Scale, end_Scale, t);
			yield return new WaitForSecondsRealtime (Time.unscaledDeltaTime);
		}
		if (!increase) {
			rewindTutoCanvas.SetActive (false);
		}
		canvasChild_rt.localScale = end_Scale;
		yield return new WaitForSecondsRealtime (5f);
		// Clears interacted 5 real seconds after the zoom; re-entry is still gated by ready.
		interacted = false;
	}

	/// <summary>
	/// Entry point that ends the pause. The object stays dimmed and not ready until Wait_For_Ready
	/// finishes.
	/// </summary>
	public void SetWatched(){
		Time.timeScale = 1f;
		tutorialGraphicWatched = true;
		blurComp.enabled = false;
		StartCoroutine (Zoom_RewindCanvasSize (false));
		ready = false;
		mat.SetColor ("_Color", inactiveColor);
		StartCoroutine (Wait_For_Ready ());
	}

	IEnumerator Wait_For_Ready(){
		player = GameObject.FindGameObjectWithTag ("Player");
		float distance = Vector3.Distance (transform.position, player.transform.position);
		// wait until the player is at least 3 units away from object
		while (distance < 3) {
			distance = Vector3.Distance (transform.position, player.transform.position);
			yield return new WaitForSecondsRealtime (0.5f);
		}
		ready = true;
		mat.SetColor ("_Color", activeColor);
	}

	IEnumerator RewindTutorial_Coroutine(){
		GameObject mainCameraObj = GameObject.FindGameObjectWithTag ("MainCamera");
		GlitchEffect glitchEffect_comp = mainCameraObj.GetComponent<GlitchEffect> ();
		Input_script input_script = mainCameraObj.GetComponent<Input_script> ();

		glitchEffect_comp.enabled = true;
		glitchEffect_comp.intensity = 3;
		rewindTutoCanvas.SetActive (true);
		// Keeps forcing timeScale to 0 every 1/30 s until SetWatched sets the flag.
		while (!tutorialGraphicWatched) {
			Time.timeScale = 0.000f;
			yield return new WaitForSecondsRealtime (1f / 30);
		}
		rewindTutoCanvas.SetActive (false);
		Time.timeScale = 1f;

		yield return new WaitForSecondsRealtime (2f);

		// Moves the checkpoint here before the object arrays are refreshed and the level restarts.
		beginningCheckpoint_t.position = transform.position;
		yield return new WaitForSecondsRealtime (0.05f);
		input_script.UpdateObjectArrays ();
		input_script.RestartLevel ();

		glitchEffect_comp.enabled = false;

		rewind_tuto_arrowGroup.gameObject.SetActive (true);

		dottedArea.SetActive (true);
		
		mr.enabled = false;
		b_collider.enabled = false;

		bool tutorialRunning = true;
		float deathTimer = 0;
		bool robotPosResetted = false;
		bool deathResetNeeded = false;
		bool rewindValuesChanged_forTutorial = false;
		while (tutorialRunning) {
			// move the robot back while the player is dead
			if (player_script.alive == false) {
				enemySc_target1.position = transform.position + new Vector3 (13, 0, 0);
				enemySc_target0.position = transform.position + new Vector3 (13, 0, 0);

				glitchEffect_comp.enabled = true;
				glitchEffect_comp.intensity = 3f;

				robotPosResetted = false;
				deathResetNeeded = true;
			} else {
				glitchEffect_comp.enabled = false;
				if (robotPosResetted == false && deathResetNeeded) {
					enemyBody.transform.position = transform.position + new Vector3 (13, 0, 0);
					enemySc_target1.position = transform.position + new Vector3 (-13, 0, 0);
					enemySc_target0.position = transform.position + new Vector3 (-13, 0, 0);
					robotPosResetted = true;
					deathResetNeeded = false;
				}
			}


			if (player.transform.position.x <= -40) {
				rewind_tuto_ghost_textBox.text = "USE YOUR REWIND POWER TO ESCAPE!\n";
			}


			// wait for player to have moved past -40 while paused in order to FULLY start the full tutorial
			if (player.transform.position.x <= -40 && Time.timeScale == 0 && rewindValuesChanged_forTutorial == false) {
				rewindValuesChanged_forTutorial = true;
				// only allow the rewind
				Vector3 rewindTarget = beginningCheckpoint_t.position;
				if (rewindTarget.x < enemyBody.transform.position.x + 3) {
					rewindTarget = new Vector3 (enemyBody.transform.position.x + 3, rewindTarget.y, rewindTarget.z);
				}
				input_script.Change_RewindValues (player.transform.position, rewindTarget);
			}

			// Any unpaused frame clears the flag and stops rewind mode, so the next pause
			// re-applies the limits.
			if (Time.timeScale > 0) {
				rewindValuesChanged_forTutorial = false;
				input_script.Stop_rewindTutorial ();
			}

			bool player_is_past_robot = player.transform.position.x < enemyBody.transform.position.x;
			rewind_tuto_arrowGroup.SetActive (player_is_past_robot);

			// Reaching x ≥ -13 ends the loop, hides the tutorial objects and then deactivates this
			// object.
			if (player.transform.position.x >= -13) {

				enemySc_target1.position = transform.position + new Vector3 (-13, 0, 0);
				enemySc_target0.position = transform.position + new Vector3 (-13, 0, 0);


				rewind_tuto_ghost.SetActive (false);
				rewindEnemy.SetActive (false);

				rewind_tuto_ghost.SetActive (false);
				dottedArea.SetActive (false);

				rewind_tuto_arrowGroup.SetActive (false);
				input_script.Stop_rewindTutorial ();

				tutorialRunning = false;

			}
			yield return new WaitForSecondsRealtime (0.03f);
		}


		gameObject.SetActive (false);
	}
}
