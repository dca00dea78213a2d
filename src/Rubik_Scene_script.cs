/*
 * Sets up an additively loaded side scene. It arranges its doors on a circle, mutes the tagged
 * music, and moves the player into the scene behind a camera glitch effect. Start stores a return
 * point beside the player and teleports them in. StartTeleport later moves them back to that
 * point, restores ambience and music, then unloads this scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;


public class Rubik_Scene_script : MonoBehaviour
{
	public GameObject[] doors;
	GameObject player;
	CubeMover player_script;
	NavMeshAgent player_agent;
	Input_script cam_input_script;
	GlitchEffect glitch;

	Vector3 teleport_destination;

	Ambience_B ambienceScript;
	AudioSource bgmSource;



	void Awake()
	{
		List<GameObject> doors_list = new List<GameObject>();
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).name.Contains("Door"))
			{
				doors_list.Add(transform.GetChild(i).gameObject);
			}
		}
		doors = doors_list.ToArray();

		float door_radius = 9.75f;
		for(int i = 0; i < doors.Length; i++)
		{
			// Doors are spaced evenly by angle: with 4 doors they sit at 0, 90, 180 and 270
			// degrees on a radius of 9.75 around the parent.
			float door_angle = 2*Mathf.PI/doors.Length * i;
			doors[i].transform.localPosition = new Vector3(Mathf.Cos(door_angle)*door_radius,1.07f,Mathf.Sin(door_angle)*door_radius);
			// LookAt faces the door toward the centre, then only the yaw is kept and turned 90
			// degrees, so pitch and roll are cleared.
			doors[i].transform.LookAt(transform);
			doors[i].transform.localEulerAngles = new Vector3(0,doors[i].transform.localEulerAngles.y+90,0);
		}

		ambienceScript = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<Ambience_B>();

		if(GameObject.FindGameObjectWithTag("BGM") != null)
		{
			bgmSource = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
			bgmSource.enabled = false;
		}
	}


	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		player_script = player.GetComponent<CubeMover>();
		player_agent = player.GetComponent<NavMeshAgent>();
		cam_input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();

		glitch = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchEffect>();
		glitch.enabled = true;
		glitch.intensity = 2;

		StartCoroutine(GlitchTimerCoroutine());
		ambienceScript.StopAmbience();
	}

	IEnumerator GlitchTimerCoroutine()
	{
		float timer = 0;
		float timerLimit = 2;
		// The return point is taken before the move: 4 units along -x from where the player stood.
		teleport_destination = player.transform.position + new Vector3(-4,0,0);
		// The mover and NavMeshAgent are off while the position is set, since an active agent can
		// override a direct transform change.
		player_script.enabled = false;
		player_agent.enabled = false;
		player.transform.position = new Vector3(248.553f,0.64241f,181.083f);
		cam_input_script.raycastPoint = player.transform.position;
		player_agent.enabled = true;
		player_script.enabled = true;
		// The camera input is pointed at the new position and its past frames are reset, so it
		// starts fresh there.
		cam_input_script.ResetPastFrames();

		// The glitch turns off once more than 2 seconds of frame time have passed.
		while(glitch.enabled)
		{
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			if(timer > timerLimit)
			{
				glitch.enabled = false;
			}
		}
	}

	void Update()
	{
	}

	public void StartTeleport()
	{
		StartCoroutine(TeleportPlayerToPosition());
	}

	IEnumerator TeleportPlayerToPosition()
	{
		glitch.enabled = true;
		glitch.intensity = 2;
		// The player moves only after a second of glitch, so the jump happens while the effect is
		// on screen.
		yield return new WaitForSeconds(1);
		player_script.enabled = false;
		player_agent.enabled = false;
		player.transform.position = teleport_destination;
		player.GetComponentInChildren<baby_maruta_animation>().GetUp();
		ambienceScript.StartAmbience();
		if(bgmSource != null)
		{
			bgmSource.enabled = true;
		}

		cam_input_script.raycastPoint = player.transform.position;
		player_script.enabled = true;
		player_agent.enabled = true;
		cam_input_script.ResetPastFrames();

		yield return new WaitForSeconds(1);
		glitch.enabled = false;

		yield return new WaitForSeconds(2);

		// After the glitch has been off for two seconds, this object's own scene is unloaded to
		// end the sequence.
		SceneManager.UnloadSceneAsync(gameObject.scene);
		gameObject.SetActive(false);
	}

}
