/*
 * Runs the info-station overlay: on start it pauses the game, takes over the main camera's input
 * and audio, and grows its panels in; on exit it restores everything and unloads its own scene.
 * Start picks one of three set-ups: start menu, door terminal (the station camera fills the right
 * half of the screen while the main camera zooms), or a full pause. Top_Row_Section_Button
 * highlights one tab and slides movingPart_rect to that tab's position through a single tracked
 * coroutine. Exit runs UnLoadCoroutine, which ends with StartUp_Animation shrinking the panels and
 * unloading the scene. All timed steps wait in real time because Time.timeScale is set to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;


public class InfoStation_Canvas_script : MonoBehaviour
{
	public GameObject survey_section;
	public GameObject data_section;
	public Image survey_button_img;
	public Image data_button_img;
	public Image person_button_img;

	public Image survey_icon_img;
	public Image data_icon_img;
	public Image person_icon_img;

	public Text survey_button_text;
	public Text data_button_text;
	public Text upgrade_button_text;

	/// <summary>
	/// Alphas for the tab backgrounds (active 0.8, inactive 0.4) and for their icons and labels
	/// (active 1, inactive 0.6), all white.
	/// </summary>
	Color activeColor;
	Color inactiveColor;
	Color iconActiveColor;
	Color iconInactiveColor;

	/// <summary>
	/// Main-camera objects and components, found in Start and restored in UnLoadCoroutine; outside
	/// the start menu they must be found before exiting.
	/// </summary>
	GameObject mainCam;
	Blur blur_comp;
	Input_script camInput;
	CameraControl camControl;
	NoiseAndScratches camNoiseScratches_comp;
	Camera mainCamComp;

	/// <summary>
	/// UnLoadCoroutine waits while this is true before resuming music and ambience.
	/// </summary>
	bool unBlurRunning;

	Image pauseButton_img;
	GameObject pauseButton_obj;
	GameObject zoomButton_obj;
	GameObject rewindButton_obj;
	GameObject hackButton_obj;
	Button pauseButton_button;
	Color pauseButton_origColor;

	public Camera infoStationCamera;
	public RectTransform movingPart_rect;

	GameObject InGame_UI_obj;
	Canvas UI_Canvas_comp;

	GameObject recallMeterNumText_obj;	

	public AudioSource startUp_sound;
	public AudioSource[] categorySwitchingSounds;
	/// <summary>
	/// Index of the next clip in categorySwitchingSounds to play; it cycles back to 0 after the
	/// last one.
	/// </summary>
	public int categorySwitchingSounds_playNum = 0;

	Ambience_B ambienceScript;

	/// <summary>
	/// True when the "startMenu" scene is loaded. The flag is set in Awake so that Start and
	/// BlockStealth_parent_script can both read it.
	/// </summary>
	public bool atStartMenuScene;
	BlockStealth_parent_script blockStealthScript;

	private GameObject data_button;
	private GameObject skill_button;
	private GameObject exit_button;

	private CubeMover playerScript;

	public bool readyToPlay = false;

	/// <summary>
	/// Set by Exit so that Update does not call Exit again while the exit coroutines run.
	/// </summary>
	private bool exiting = false;
	

	public Mask dataUIMask_comp;
	public Image dataUIImg_comp;

	/// <summary>
	/// The running slide of movingPart_rect, kept so a new slide can stop it first.
	/// </summary>
	Coroutine moveMovingPart_coroutine;

	void Awake()
	{
		// The survey tab's icon and label begin bright while all tab backgrounds stay dim.
		activeColor = new Color (1, 1, 1, 0.8f);
		inactiveColor = new Color (1, 1, 1, 0.4f);
		iconActiveColor = new Color (1, 1, 1, 1);
		iconInactiveColor = new Color (1, 1, 1, 0.6f);
		survey_button_img.color = inactiveColor;
		data_button_img.color = inactiveColor;
		person_button_img.color = inactiveColor;

		survey_icon_img.color = iconActiveColor;
		data_icon_img.color = iconInactiveColor;
		person_icon_img.color = iconInactiveColor;

		survey_button_text.color = iconActiveColor;
		data_button_text.color = iconInactiveColor;
		upgrade_button_text.color = iconInactiveColor;

		blockStealthScript = GetComponentInChildren<BlockStealth_parent_script> ();

		// Must run before Start, which branches on this flag.
		atStartMenuScene = SceneManager.GetSceneByName ("startMenu").isLoaded;
		blockStealthScript.atStartMenu = atStartMenuScene;
	}
		

	// Use this for initialization
	void Start () 
	{
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		// Without a tagged main camera, none of the camera, audio or pause set-up happens, and
		// Exit does nothing.
		if (mainCam != null)
		{
			// Clearing only depth lets this camera draw over the main camera's image, and turning
			// off its listener leaves one active listener.
			infoStationCamera.clearFlags = CameraClearFlags.Depth;
			infoStationCamera.GetComponent<AudioListener> ().enabled = false;

			if (atStartMenuScene)
			{
				// On the start menu the block is unlocked without a point, and the view opens on
				// the data tab.
				blockStealthScript.Unlock (givePoint: false);
				Config_state_alreadyUnlocked ();

				dataUIMask_comp.enabled = true;
				dataUIImg_comp.enabled = true;

				if (GameObject.FindGameObjectWithTag ("BGM") != null)
				{
					AudioSource bgm_source = GameObject.FindGameObjectWithTag ("BGM").GetComponent<AudioSource>();
					bgm_source.Pause ();
				}
			} 
			else
			{
				AudioListener mainCamAud = mainCam.GetComponent<AudioListener> ();
				mainCamAud.enabled = false;

				camInput = mainCam.GetComponent<Input_script> ();
				camInput.SetActiveMobileJoystick(false);
				camInput.enabled = false;

				camControl = mainCam.GetComponent<CameraControl> ();
				camControl.enabled = false;


				blur_comp = mainCam.GetComponent<Blur> ();


				InGame_UI_obj = GameObject.FindGameObjectWithTag ("UI");
				UI_Canvas_comp = InGame_UI_obj.GetComponent<Canvas> ();
				UI_Canvas_comp.enabled = false;

				// Door-terminal mode: the game keeps showing in the main camera and the station
				// takes the right half of the screen.
				if (PlayerPrefs.GetInt ("DoorTerminal") == 1) 
				{
					dataUIMask_comp.enabled = false;
					dataUIImg_comp.enabled = false;

					mainCamComp = mainCam.GetComponent<Camera>();

					camNoiseScratches_comp = mainCam.GetComponent<NoiseAndScratches>();

					// The noise-and-scratches effect is turned on for every platform except the
					// macOS player.
					if (Application.platform != RuntimePlatform.OSXPlayer)
					{
						camNoiseScratches_comp.enabled = true;
					}


					StartCoroutine (CameraChangeAnimation (entering: true));


					// An x of 0.5 starts the viewport at mid-screen; UnLoadCoroutine later slides
					// it to 1 to move it off screen.
					infoStationCamera.rect = new Rect (0.5f, 0, 1, 1);
					infoStationCamera.depth = 0;

					survey_button_img.gameObject.SetActive (false);
					data_button_img.gameObject.SetActive (false);
					person_button_img.gameObject.SetActive (false);

					// With the tab buttons hidden, the block panel is moved up to y 30.
					GetComponentInChildren<BlockStealth_parent_script> ().gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 30, 0);

					// Buttons are found by child order, so this relies on the exit button being
					// child 4. It is moved into the corner and drawn last, then hidden.
					exit_button = transform.GetChild (4).gameObject;
					RectTransform rectTr = exit_button.GetComponent<RectTransform> ();
					rectTr.anchoredPosition = new Vector2 (160, -40);
					rectTr.sizeDelta = new Vector2 (60, 55);
					exit_button.transform.SetAsLastSibling ();
					exit_button.SetActive (false);

					playerScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<CubeMover> ();

					UI_Canvas_comp.gameObject.SetActive (false);

					if (GameObject.FindGameObjectWithTag ("BGM") != null)
					{
						AudioSource bgm_source = GameObject.FindGameObjectWithTag ("BGM").GetComponent<AudioSource>();
						// Music keeps playing here, but at 0.3 pitch, while the full pause branch
						// pauses it instead.
						bgm_source.pitch = 0.3f;
					}

					// The game clock stops, so every animation in this class waits with
					// WaitForSecondsRealtime.
					Time.timeScale = 0;	

				} else
				{
					dataUIMask_comp.enabled = true;
					dataUIImg_comp.enabled = true;

					if (GameObject.FindGameObjectWithTag ("BGM") != null)
					{
						AudioSource bgm_source = GameObject.FindGameObjectWithTag ("BGM").GetComponent<AudioSource>();
						bgm_source.Pause ();
					}
					Time.timeScale = 0;	
				}

				ambienceScript = GameObject.FindGameObjectWithTag ("AudioFolder").GetComponent<Ambience_B> ();
				StartCoroutine (BlurIncrement ("entering"));	
			}
		}

		// Returning from the doodle scene jumps straight to the doodle panel at x -2400 without
		// the start-up sound, and the flag is cleared so that this happens only once.
		if (PlayerPrefs.GetInt ("comingFromDoodles") == 1)
		{
			movingPart_rect.anchoredPosition = new Vector2 (-2400, 0);
			Top_Row_Section_Button (4);
			PlayerPrefs.SetInt ("comingFromDoodles", 0);
		} else
		{
			startUp_sound.Play ();
		}

		// Door-terminal mode skips the grow-in; CameraChangeAnimation provides its entrance
		// instead.
		if (PlayerPrefs.GetInt ("DoorTerminal") != 1)
		{
			StartCoroutine (StartUp_Animation (starting_arg: true));
		}
	}


	/// <summary>
	/// When entering, moves the main camera 7.5 along x and -7.5 along z and lerps its orthographic
	/// size to 12. It takes about 21 steps of t += 0.05, each about 1/60 s of real time, and then
	/// snaps to the end values. readyToPlay is set either way.
	/// </summary>
	IEnumerator CameraChangeAnimation(bool entering)
	{
		if (entering)
		{
			float startingOrtho = mainCamComp.orthographicSize;
			Vector3 startCamPos = mainCam.transform.position;

			Vector3 endCamPos = startCamPos + new Vector3 (7.5f, 0, -7.5f);


			for (float t = 0; t <= 1; t += 0.05f)
			{
				mainCamComp.orthographicSize = Mathf.Lerp (startingOrtho, 12, t);
				mainCam.transform.position = Vector3.Lerp (startCamPos, endCamPos, t);

				yield return new WaitForSecondsRealtime( 0.016666668f);
			}

			mainCamComp.orthographicSize = 12;
			mainCam.transform.position = endCamPos;
		}

		readyToPlay = true;
	}


	/// <summary>
	/// Places the data and skill buttons at x -155 and 170 and hides the exit button, finding them
	/// by child order 1, 2 and 4.
	/// </summary>
	void ReLocate_TopRow_Buttons()
	{
		data_button = transform.GetChild (1).gameObject;
		skill_button = transform.GetChild (2).gameObject;
		exit_button = transform.GetChild (4).gameObject;

		data_button.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-155, -40);
		skill_button.GetComponent<RectTransform>().anchoredPosition = new Vector2(170, -40);
		exit_button.SetActive(false);
	}

	/// <summary>
	/// Spreads the data, skill and leaderboards buttons (children 1 to 3) evenly at x -210, 0 and
	/// 210, and hides the exit button (child 4).
	/// </summary>
	void RelocateForStartMenu()
	{
		data_button = transform.GetChild (1).gameObject;
		skill_button = transform.GetChild (2).gameObject;
		GameObject leaderboards_button = transform.GetChild (3).gameObject;
		exit_button = transform.GetChild (4).gameObject;

		data_button.GetComponent<RectTransform> ().anchoredPosition =  new Vector2 (-210, -40);
		skill_button.GetComponent<RectTransform>().anchoredPosition= new Vector2 (0, -40);
		leaderboards_button.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (210, -40);

		exit_button.SetActive(false);
	}




	void Update()
	{
		// In door-terminal mode, the station closes once the player's alive flag is false.
		if (PlayerPrefs.GetInt ("DoorTerminal") == 1) {
			if (playerScript != null) {
				if (playerScript.alive == false && !exiting) {
					Exit ();
				}
			}
		} 

		if (Input.GetButtonUp ("Fire3") && !exiting)
		{
			// The Fire3 button closes the station, except in door-terminal mode outside the start
			// menu.
			if (PlayerPrefs.GetInt ("DoorTerminal") != 1 || atStartMenuScene) 
			{
				Exit ();
			}
		}
	}


	IEnumerator BlurIncrement(string enter_arg)
	{
		// The flag is set and cleared before the first yield, so UnLoadCoroutine finds it false
		// once this has started.
		unBlurRunning = true;
		unBlurRunning = false;

		yield return null;
	}



	public void Top_Row_Section_Button (int num)
	{
		// Playing from a pool of clips lets quick switches overlap. With three clips, clicks use
		// clips 0, 1, 2, 0 and so on. Each clip starts 0.05 s in.
		categorySwitchingSounds [categorySwitchingSounds_playNum].time = 0.05f;
		categorySwitchingSounds [categorySwitchingSounds_playNum].Play ();
		categorySwitchingSounds_playNum ++;
		if (categorySwitchingSounds_playNum == categorySwitchingSounds.Length) {
			categorySwitchingSounds_playNum = 0;
		}

		// Values 1 to 4 pick a tab; any other value only plays the sound. Value 4 highlights the
		// survey tab like 1 but slides to the doodle panel.
		if (num == 1)
		// Survey
		{
			survey_button_img.color = activeColor;
			data_button_img.color = inactiveColor;
			person_button_img.color = inactiveColor;

			survey_icon_img.color = iconActiveColor;
			data_icon_img.color = iconInactiveColor;
			person_icon_img.color = iconInactiveColor;

			survey_button_text.color = iconActiveColor;
			data_button_text.color = iconInactiveColor;
			upgrade_button_text.color = iconInactiveColor;

			Coroutine_MoveMovingPart (0, 0); 
		}
		else if (num == 2)
		// Data
		{
			survey_button_img.color = inactiveColor;
			data_button_img.color = activeColor;
			person_button_img.color = inactiveColor;

			survey_icon_img.color = iconInactiveColor;
			data_icon_img.color = iconActiveColor;
			person_icon_img.color = iconInactiveColor;

			survey_button_text.color = iconInactiveColor;
			data_button_text.color = iconActiveColor;
			upgrade_button_text.color = iconInactiveColor;

			Coroutine_MoveMovingPart (-2000, 59); 
		}
		else if (num == 3)
		// Person
		{
			survey_button_img.color = inactiveColor;
			data_button_img.color = inactiveColor;
			person_button_img.color = activeColor;

			survey_icon_img.color = iconInactiveColor;
			data_icon_img.color = iconInactiveColor;
			person_icon_img.color = iconActiveColor;

			survey_button_text.color = iconInactiveColor;
			data_button_text.color = iconInactiveColor;
			upgrade_button_text.color = iconActiveColor;

			Coroutine_MoveMovingPart (-800, 0); 
		}
		else if (num == 4)
		// Doodles
		{
			survey_button_img.color = activeColor;
			data_button_img.color = inactiveColor;
			person_button_img.color = inactiveColor;

			survey_icon_img.color = iconActiveColor;
			data_icon_img.color = iconInactiveColor;
			person_icon_img.color = iconInactiveColor;

			survey_button_text.color = iconActiveColor;
			data_button_text.color = iconInactiveColor;
			upgrade_button_text.color = iconInactiveColor;

			Coroutine_MoveMovingPart (-2400, 0); 
		}
	}



	/// <summary>
	/// Sets the same highlight as the data tab but places the panel at once, with no slide and no
	/// sound.
	/// </summary>
	public void Config_state_alreadyUnlocked()
	{
		survey_button_img.color = inactiveColor;
		data_button_img.color = activeColor;
		person_button_img.color = inactiveColor;

		survey_icon_img.color = iconInactiveColor;
		data_icon_img.color = iconActiveColor;
		person_icon_img.color = iconInactiveColor;

		survey_button_text.color = iconInactiveColor;
		data_button_text.color = iconActiveColor;
		upgrade_button_text.color = iconInactiveColor;

		movingPart_rect.anchoredPosition = new Vector2 (-2000, 59);
	}




	/// <summary>
	/// Stopping the previous slide first means only one coroutine ever writes to movingPart_rect.
	/// </summary>
	public void Coroutine_MoveMovingPart(float dest_x, float dest_y)
	{
		if (moveMovingPart_coroutine != null)
		{
			StopCoroutine (moveMovingPart_coroutine);
		}
		moveMovingPart_coroutine = StartCoroutine (Move_MovingPart (dest_x, dest_y));
	}

	/// <summary>
	/// Each step covers unscaledDeltaTime × 15 of the remaining distance, about a quarter at 60
	/// fps, so the motion eases out. After 1000 steps, roughly 16.7 s of real time, the coroutine
	/// snaps to the exact destination.
	/// </summary>
	IEnumerator Move_MovingPart(float dest_x, float dest_y)
	{
		int count = 0;
		while (count < 1000)
		{
			float lerpX = Mathf.Lerp (movingPart_rect.anchoredPosition.x, dest_x, Time.unscaledDeltaTime * 15);
			float lerpY = Mathf.Lerp (movingPart_rect.anchoredPosition.y, dest_y, Time.unscaledDeltaTime * 15);
			movingPart_rect.anchoredPosition = new Vector2 (lerpX, lerpY);

			yield return new WaitForSecondsRealtime( 0.016666668f);
			count ++;
		}
		movingPart_rect.anchoredPosition = new Vector2 (dest_x, dest_y);
	}

    public void Exit()
    {
		this.exiting = true;
		if (mainCam != null)
		{
			// UnLoadCoroutine runs up to its first yield before the lines below execute.
			StartCoroutine (UnLoadCoroutine());
			if (atStartMenuScene)
			{
				StartMenu_Cam startMenuCam = GameObject.FindObjectOfType<StartMenu_Cam> ();
				startMenuCam.BackToStart_FromInfoStation ();
			} 
			else
			{
				UI_Canvas_comp.enabled = true;
			}
		}
	}

	public void LoadDoodle()
	{
		// The scene is loaded additively, and only when it is not already loaded, so repeated
		// clicks do not stack copies.
		if (!SceneManager.GetSceneByBuildIndex (46).isLoaded) 
		{
			SceneManager.LoadSceneAsync (46, LoadSceneMode.Additive);
		}
	}

	IEnumerator UnLoadCoroutine()
	{
		// On the start menu the scene is unloaded by name at once, with no shrink animation, and
		// the paused music resumes.
		if (atStartMenuScene)
		{
			SceneManager.UnloadScene ("InfoTerminal");
			if (GameObject.FindGameObjectWithTag ("BGM") != null)
			{
				AudioSource bgm_source = GameObject.FindGameObjectWithTag ("BGM").GetComponent<AudioSource> ();
				bgm_source.enabled = true;
				bgm_source.UnPause ();
			}
		} else
		{
			// Gives back the input, camera control and in-game UI that Start took over, and
			// unpauses the game through UI_script.
			camInput.enabled = true;
			camInput.SetActiveMobileJoystick(true);
			camControl.enabled = true;
			InGame_UI_obj.SetActive (true);
			InGame_UI_obj.GetComponent<UI_script> ().UnPause_Game ();

			if (PlayerPrefs.GetInt ("DoorTerminal") == 1) 
			{
				float startX = 0.5f;
				float endX = 1;

				// Slides the station viewport from x 0.5 to 1 in steps of 0.05 so it leaves the
				// screen to the right, then turns the noise effect off.
				for (float t = 0; t <= 1; t += 0.05f)
				{
					infoStationCamera.rect = new Rect (Mathf.Lerp(startX, endX, t), 0, 1, 1);

					yield return new WaitForSecondsRealtime( 0.016666668f);
				}

				infoStationCamera.rect = new Rect (endX, 0, 1, 1);

				camNoiseScratches_comp.enabled = false;

			} 
			else
			{
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Input_script> ().ResetPastFrames ();
			}



			StartCoroutine (BlurIncrement ("exiting"));

			// Waits one end-of-frame per child of this object before going on.
			for (int i = 0; i < transform.childCount; i++) {
				yield return new WaitForEndOfFrame ();
			}

			while (unBlurRunning) {
				yield return new WaitForEndOfFrame ();
			}

			if (GameObject.FindGameObjectWithTag ("BGM") != null) {
				AudioSource bgm_source = GameObject.FindGameObjectWithTag ("BGM").GetComponent<AudioSource> ();
				bgm_source.enabled = true;
				// Pitch goes back to 1, undoing the 0.3 set in door-terminal mode.
				bgm_source.pitch = 1;
				bgm_source.UnPause ();
			}
			camInput.Reset_AudioSpeed ();
			ambienceScript.StartAmbience ();

			// The shrink animation unloads this scene as its last step, so this must come after
			// everything else that restores the game.
			StartCoroutine (StartUp_Animation (starting_arg: false));
		}
	}

	public void Load_LocalDoodles()
	{
		if (!SceneManager.GetSceneByBuildIndex (47).isLoaded) 
		{
			SceneManager.LoadSceneAsync (47, LoadSceneMode.Additive);
		}
	}


	/// <summary>
	/// Scales every child from 0 up to its stored scale when starting, or from its scale down to
	/// zero when closing, in 0.1 steps every 0.03 s of real time, about ten steps. On entry the
	/// main camera's blur ramps with the scale toward 6 iterations and 0.6 spread.
	/// </summary>
	IEnumerator StartUp_Animation(bool starting_arg)
	{
		RectTransform[] rect_children = new RectTransform[transform.childCount];

		for (int i = 0; i < transform.childCount; i++)
		{
			rect_children [i] = transform.GetChild (i).GetComponent<RectTransform> ();
		}

		Vector3[] defaultScaleVal = new Vector3[rect_children.Length];

		for (int i = 0; i < defaultScaleVal.Length; i++)
		{
			defaultScaleVal [i] = rect_children [i].localScale;
		}

		if (starting_arg && blur_comp != null)
		{
			blur_comp.enabled = true;
			blur_comp.iterations = 0;
			blur_comp.blurSpread = 0;
		}

		float timer = 0f;

		// The blur is driven by lerpVal after each increment, so on entry the first step already
		// applies a spread of 0.06.
		float lerpVal = starting_arg ? 0f : 1f;
		float lerpValIncrement = starting_arg ? 0.1f : -0.1f;

		while (timer < 1f)
		{
			float scaleVal = lerpVal;

			int rectCount = 0;

			foreach (RectTransform rectTr in rect_children)
			{
				rectTr.localScale = defaultScaleVal [rectCount] *  scaleVal;
				rectCount ++;
			}

			timer += 0.1f;
			lerpVal += lerpValIncrement;

			if (blur_comp != null)
			{
				blur_comp.iterations = (int) Mathf.Lerp (0f, 6f, lerpVal);
				blur_comp.blurSpread = Mathf.Lerp (0f, 0.6f, lerpVal);
			}

			yield return new WaitForSecondsRealtime (0.03f);
		}

		int rectCountFinal = 0;
		foreach (RectTransform rectTr in rect_children)
		{
			// Snaps each child to its exact end scale, since the stepped values can stop just
			// short of it.
			rectTr.localScale = starting_arg ? defaultScaleVal [rectCountFinal] : Vector3.zero;
			rectCountFinal ++;
		}
		if (!starting_arg)
		{
			if (blur_comp != null)
			{
				// On close the blur is turned off and reset to 5 iterations and 0.5 spread before
				// the scene unloads.
				blur_comp.enabled = false;
				blur_comp.iterations = 5;
				blur_comp.blurSpread = 0.5f;
			}
			SceneManager.UnloadSceneAsync (gameObject.scene);
		}
	}
}
