/*
 * Runs the boss arena's end condition. Each frame it counts unlocked monoliths and, while the boss
 * lives, sets camera distance from the player-boss gap. A hack sound loops while any monolith is
 * unlocking. At six unlocked it starts, once, a music fade and a final sequence: the boss is
 * stopped, swallowed by a bloom and white-sphere flare and shrunk away. The wall locks then open
 * while the camera follows the turning circle wall. Once the player passes x 1715, the screen
 * fades to white and the snowTest scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityStandardAssets.CinematicEffects;
using UnityEngine.AI;


public class Boss_Level_HackedChecker: MonoBehaviour {
	public LineRenderer[] groundPattern;

	public HackableMonolith[] monolith_scripts;
	bool allHacked;

	[SerializeField]
	int hackedMonoliths_num;
	[SerializeField]
	float playerBossDistance;

	public LineRenderer thisLR;

	bool finalSequenceBegan;

	public WheelyBoss_script boss_script;

	public Bloom bloomScript;
	public GameObject whiteSphere, bossLandingTarget;

	public NavMeshAgent boss_agent;

	GameObject playerObj, bossObj, cameraObj;
	public CameraControl camControlScript;
	bool bossDefeated;

	public GlitchEffect renderCam_glitchScript;
	public GameObject circle_wall, circle_wall_lock, endPath, endDoor;
	public MeshRenderer circleWallLock1, circleWallLock2;
	public Material circleWall_openMat;
	public UnityEngine.UI.Image endWhite;


	public AudioSource lockSpin_sound, explosion_sound, hackLoop, ambience_penta, ambience_door, bossBGM;
	void Start () {
		playerObj = GameObject.FindGameObjectWithTag ("Player");
		bossObj = boss_script.gameObject;
		endPath.SetActive (false);

		cameraObj = GameObject.FindGameObjectWithTag ("MainCamera");
		camControlScript = cameraObj.GetComponent<CameraControl> ();
	}

	void Update () {

		if (!bossDefeated) {
			playerBossDistance = Vector3.Distance (playerObj.transform.position, bossObj.transform.position);
			// The camera distance follows the gap but stays within 30 to 55; e.g. a 20 unit gap
			// still gives 30.
			camControlScript.cameraDistance = Mathf.Clamp (playerBossDistance, 30f, 55f);
		}

		hackedMonoliths_num = 0;
		foreach (HackableMonolith monol_script in monolith_scripts) {
			if (monol_script.Return_unlockedStatus ()) {
				hackedMonoliths_num++;
			}
		}

		// Exactly six unlocked starts the end; the flag keeps both coroutines from starting twice,
		// while CompleteHacking keeps running every frame after.
		if (hackedMonoliths_num == 6) {
			if (!finalSequenceBegan) {
				finalSequenceBegan = true;
				StartCoroutine (FinalSequence ());
				StartCoroutine (Mute_BossBGM ());
			}

			CompleteHacking ();
		}
	}

	void LateUpdate () {
		int unlockcount = 0;
		foreach (HackableMonolith hack_script in monolith_scripts) {
			if (hack_script.unlocking) {
				unlockcount++;
			}
		}
		// Play is called only when the source is not already playing, so it is not restarted every
		// frame.
		if (unlockcount > 0) {
			if (!hackLoop.isPlaying) {
				hackLoop.Play ();
			}
		} else {
			hackLoop.Pause ();
		}
	}

	IEnumerator Mute_BossBGM(){
		var startVol = bossBGM.volume;

		var endVol = 0f;

		// Steps of 0.05 give about 21 iterations of 1/60 second real time; the volume is then
		// forced to 0 because the last step may stop short of 1.
		for (float i = 0f; i <= 1f; i += 0.05f) {
			bossBGM.volume = Mathf.Lerp (startVol, endVol, i);
			yield return new WaitForSecondsRealtime (1f/60);
		}

		bossBGM.volume = 0f;
		bossBGM.Stop ();
	}

	IEnumerator FinalSequence(){
		boss_script.enabled = false;
		boss_script.Set_Laser_Active_Status (false);
		boss_agent.enabled = false;

		bloomScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Bloom> ();
		bloomScript.enabled = true;
		bossLandingTarget.SetActive (false);	

		ambience_penta.Play ();
		ambience_door.Play ();

		explosion_sound.Play ();

		// Steps of 0.0025 give about 400 physics steps, raising bloom from 0 to 5 and sphere scale
		// from 0 to 40.
		for (float i = 0f; i <= 1f; i += 0.0025f) {
			bloomScript.settings.intensity = Mathf.Lerp (0f, 5f, i);
			whiteSphere.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 40f, i);

			yield return new WaitForFixedUpdate ();
		}

		whiteSphere.transform.parent = boss_script.gameObject.transform.parent;
		thisLR.startColor = Color.clear;
		thisLR.endColor = Color.clear;

		yield return new WaitForSeconds (1f);

		foreach (HackableMonolith monol_script in monolith_scripts) {
			monol_script.KillLines ();
		}

		// About 500 physics steps drop bloom to 0.2 and shrink both sphere and boss to zero;
		// setting bossDefeated afterwards stops the camera distance updates in Update.
		for (float i = 0f; i <= 1f; i += 0.002f) {
			bloomScript.settings.intensity = Mathf.Lerp (5f, 0.2f, i);
			whiteSphere.transform.localScale = Vector3.Lerp (Vector3.one * 40f, Vector3.zero, i);

			boss_script.gameObject.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, i);
			yield return new WaitForFixedUpdate ();
		}

		boss_script.gameObject.SetActive (false);
		bossDefeated = true;

		//INIT NEXT CUT SCENE
		camControlScript.enabled = false;
		yield return new WaitForSeconds (2f);
		renderCam_glitchScript.enabled = false;

		var cameraNewPos = new Vector3 (1610f, camControlScript.transform.position.y, -101f);
		circleWallLock1.material = circleWall_openMat;
		circleWallLock2.material = circleWall_openMat;

		circleWallLock1.transform.localPosition = new Vector3 (39.76f, 1.5f, 0f);
		circleWallLock2.transform.localPosition = new Vector3 (0.03f, 0.008f, 0.063f);

		circleWallLock1.GetComponent<Boss_Level_Wall> ().enabled = false;
		circleWallLock1.GetComponent<BoxCollider> ().enabled = false;
		endPath.SetActive (true);


		var camOldPos = camControlScript.transform.position;
		lockSpin_sound.Play ();
		// The wall turns from 180 to 0 degrees in 0.35 degree steps, about 515 physics steps. The
		// camera moves by the same fraction and looks at the lock each step; e.g. at 90 degrees it
		// is halfway to cameraNewPos.
		for (float circleWallY = 180f; circleWallY >= 0f; circleWallY -= 0.35f) {
			camControlScript.transform.position = Vector3.Lerp (camOldPos, cameraNewPos, 1f - (circleWallY / 180f));
			circle_wall.transform.localEulerAngles = new Vector3 (0f, circleWallY, 0f);
			camControlScript.gameObject.transform.LookAt (circle_wall_lock.transform);
			yield return new WaitForFixedUpdate ();
		}
		circle_wall.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		circle_wall.transform.GetChild (1).GetComponent<MeshCollider> ().enabled = false;
		camControlScript.enabled = true;
		camControlScript.transform.eulerAngles = new Vector3 (37.84f, 45f, 0f);
		camControlScript.Cancel_bossLevel ();

		// Waits frame by frame with no time limit until the player crosses x 1715, then stops
		// player movement.
		while (playerObj.transform.position.x < 1715f) {
			yield return new WaitForEndOfFrame ();
		}
		playerObj.GetComponent<CubeMover> ().enabled = false;

		endWhite = GameObject.FindGameObjectWithTag ("UI").transform.GetChild (17).GetComponent<UnityEngine.UI.Image> ();
		endWhite.gameObject.SetActive (true);
		var endWhiteLength = 2.5f;
		// The fade uses unscaled time, so time scale does not affect it; alpha is elapsed over
		// 2.5, e.g. 0.5 at 1.25 seconds.
		for (float endWhite_a = 0f; endWhite_a < endWhiteLength; endWhite_a += Time.unscaledDeltaTime) {
			endWhite.color = new Color (1f, 1f, 1f, endWhite_a /endWhiteLength);
			yield return new WaitForSecondsRealtime (Time.unscaledDeltaTime);
		}

		SceneManager.LoadScene ("snowTest");

		yield return null;
	}

	void CompleteHacking(){
		// Lerping by deltaTime each frame eases the colours toward red; the ground lines move at
		// half that rate.
		thisLR.startColor = Color.Lerp (thisLR.startColor, Color.red, Time.deltaTime);
		thisLR.endColor = Color.Lerp (thisLR.endColor, Color.red, Time.deltaTime);

		foreach (LineRenderer lR in groundPattern) {
			lR.startColor = Color.Lerp (lR.startColor, Color.red, Time.deltaTime/2f);
			lR.endColor = Color.Lerp (lR.endColor, Color.red, Time.deltaTime / 2f);
		}
	}

}
