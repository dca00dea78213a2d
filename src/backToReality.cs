/*
 * Sets up a dream sequence. Start turns on cinematic bloom, a 2 s glitch and perspective view,
 * moves the player to a fixed point and swaps music for dream ambience. StartTimerBackToReality,
 * honoured once, then waits timerCount and triggers the camera glitch. After secondsToTeleport it
 * returns the player to teleport_destination, restores normal audio and fades the edge and bloom
 * settings. Five seconds later it unloads this object's scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CinematicEffects;
using UnityEngine.AI;


public class backToReality : MonoBehaviour {

	private static float secondsToTeleport = 2;

	private GameObject cam_obj;
	private BloomOptimized bloom_script;
	private EdgeDetection edgeDection_script;

	private Camera camComponent;
	private CameraControl camControl;
	private Input_script cam_input_script;
	private Bloom bloom_cinematic;
	private Ambience_B ambienceScript;


	public Vector3 teleport_destination;

	private GameObject player;
	private CubeMover player_script;
	private NavMeshAgent player_agent;

	public float timerCount = 15;

	private bool started;

	private float edgesTimer;

	private GlitchEffect glitch;

	public float glitchTimer = 1;

	public AudioSource DreamEject_sound;

	public AudioSource normal_music, dream_ambience;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		player_script = player.GetComponent<CubeMover>();
		player_agent = player.GetComponent<NavMeshAgent>();

		cam_obj = GameObject.FindGameObjectWithTag ("MainCamera");
		bloom_script = cam_obj.GetComponent<BloomOptimized>();
		edgeDection_script = cam_obj.GetComponent<EdgeDetection>();
		camComponent = cam_obj.GetComponent<Camera> ();
		camControl = cam_obj.GetComponent<CameraControl>();
		cam_input_script = cam_obj.GetComponent<Input_script>();
		bloom_cinematic = cam_obj.GetComponent<Bloom>();

		bloom_cinematic.enabled = true;


		// Scenes whose name contains Playground get a weaker cinematic bloom.
		if (gameObject.scene.name.Contains ("Playground")) {
			bloom_cinematic.settings.intensity = 0.3f;
		}

		bloom_script.enabled = false;

		glitch = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchEffect> ();
		glitch.enabled = true;
		glitch.intensity = 2;


		camControl.Set_Perspective_True (true);

		bloom_script.threshold = 0f;
		bloom_script.intensity = 2.5f;

		edgesTimer = Random.Range(0f,10f);

		ambienceScript = GameObject.FindGameObjectWithTag ("AudioFolder").GetComponent<Ambience_B>();
		StartCoroutine(GlitchTimerCoroutine());
		TransitionAmbience ("dream");
	}

	public void TransitionAmbience (string command) {
		print ("AMBIENCE MUSIC");

		// BGM is looked up on every call; if none is tagged, the last found source is kept.
		if (GameObject.FindGameObjectWithTag("BGM") != null) {normal_music = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();}

		if (command == "dream") {
			
			ambienceScript.StopAmbience();

			if (normal_music != null) {normal_music.enabled = false;}
			if (dream_ambience != null) {dream_ambience.Play();}



		}
		if (command == "normal") {
			
			ambienceScript.StartAmbience();

			if (normal_music != null) {normal_music.enabled = true;}
			if (dream_ambience != null) {dream_ambience.Stop();}



		}
	}


	IEnumerator GlitchTimerCoroutine() {

		float timer = 0f;

		float timerLimit = 2f;

		// The return point is taken before the player is moved, 4 units along -x from where they
		// stood.
		teleport_destination = player.transform.position + new Vector3 (-4, 0, 0);

		// The mover and agent are off while the transform is set and back on afterwards, so the
		// agent resumes from the new position.
		player_script.enabled = false;
		player_agent.enabled = false;
		player.transform.position = new Vector3 (248.553f, 0.64241f, 181.083f);
		cam_input_script.raycastPoint = player.transform.position;
		player_agent.enabled = true;
		player_script.enabled = true;


		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>().ResetPastFrames();




		// Once more than 2 s have built up, the glitch is switched off and the loop ends on its
		// next check.
		while (glitch.enabled == true) {
			timer += Time.deltaTime;

			yield return new WaitForEndOfFrame();

			if (timer > timerLimit) {
				glitch.enabled = false;
			}
		}
	}

	void Update () {
		
	}

	public void StartTimerBackToReality() {
		// started makes later calls do nothing, so the timer chain runs once.
		if (started == false) {started = true;

			smoke_and_glitch[] temp_arr = GetComponentsInChildren<smoke_and_glitch>();
			foreach (smoke_and_glitch s in temp_arr) {
				s.enabled = false;
			}


			StartCoroutine(Timer());
		}
	}

	IEnumerator Timer () {
		yield return new WaitForSeconds(timerCount);


		cam_input_script.StartGlitch_Coroutine(glitchTimer);

		StartCoroutine(TeleportPlayerToPosition());
	}

	IEnumerator TeleportPlayerToPosition () {
		
		yield return new WaitForSeconds (secondsToTeleport);

		player_script.enabled = false;
		player_agent.enabled = false;

		DreamEject_sound.time = 0;
		DreamEject_sound.Play ();

		TransitionAmbience ("normal");

		bloom_cinematic.enabled = false;
		bloom_script.enabled = true;
		player.transform.position = teleport_destination;
		player.GetComponentInChildren<baby_maruta_animation> ().GetUp ();


		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>().ResetPastFrames();



		camControl.Set_Perspective_True (false);

		// Each step lerps from the already-lerped value with a growing factor, so edges and bloom
		// close in on their targets quickly over about 25 steps 0.1 s apart.
		for (float i = 0; i <= 1; i += 0.04f) {
			edgeDection_script.sensitivityNormals = Mathf.Lerp (edgeDection_script.sensitivityNormals, 0, i);
			edgeDection_script.sampleDist = Mathf.Lerp (edgeDection_script.sampleDist, 0, i);
			edgeDection_script.edgesOnly = Mathf.Lerp (edgeDection_script.edgesOnly, 0, i);

			bloom_script.threshold = Mathf.Lerp (bloom_script.threshold, 0.28f, i);
			bloom_script.intensity = Mathf.Lerp (bloom_script.intensity, 1.25f, i);

			yield return new WaitForSeconds (0.1f);
		}

		edgeDection_script.enabled = false;

		cam_input_script.raycastPoint = player.transform.position;
		player_script.enabled = true;
		player_agent.enabled = true;

		yield return new WaitForSeconds (5f);

		// The unload targets the scene holding this object, and the object is deactivated as well.
		SceneManager.UnloadSceneAsync(gameObject.scene);
		gameObject.SetActive (false);


	}



}
