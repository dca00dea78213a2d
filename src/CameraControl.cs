/*
 * Makes the camera follow the player and eases its orthographic size toward a target, camSize,
 * that many methods set. The camera can also switch to an overview view of the player's nearest
 * floor. Coroutines drive the overview slide-in, typed text, a timed zoom-out and slow motion.
 * Awake caches the player and the image effects. Start sets the offset and builds the overview
 * objects, which OverviewScreen and ShowText use after that. The shared flags followPlayer,
 * playerAlive and bossLevel pick the branch that CameraZoom_Timed takes each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;

using AsciiImageEffect;

public class CameraControl : MonoBehaviour {

	private Camera cam;
	private Input_script input_script;

	/// <summary>
	/// Only DeathCamAngle sets this to false. While it is false the follow branch stops clamping
	/// camSize, so the death size of 3 can stay below the minimum.
	/// </summary>
	public bool playerAlive = true;

	//**************SETUP FUNCTIONS************
	private Vector3 pos;
	private Vector3 origin;
	private GameObject player;
	private CubeMover player_script;
	//**************NEW CAMERA FUNCTIONS************
	public bool startZoom = true;
	public Vector3 cameraOffset;
	public float cameraDistance = 20;
	/// <summary>
	/// This is the target size: CameraZoom_Timed moves cam.orthographicSize toward it a little each
	/// frame.
	/// </summary>
	public float camSize;
	public float camSize_min;

	private float zoomTimer;

	public Vector3 camRotationAngle = new Vector3 (37.841300f, 45, 0);
	private float camSize_max;
	private float camSize_death;
	private float camSize_detected;

	private float zoomTimerMax;

	private float tempDist;

	private float portraitMultiplier;

	public bool followPlayer;
	/// <summary>
	/// These counters guard ZoomCamera and StartSlowMo so that only one run of each acts at a time.
	/// ShowEnd and DeathCamAngle reset them after stopping coroutines.
	/// </summary>
	private int coroutineCounter = 0;
	private int slowMoCounter = 0;
	private bool began;

	//******************OVERVIEW SCREEN*************** 
	//**************COMPONENTS****************
	private GameObject overviewCam_prefab;
	private GameObject overviewCam_obj;
	private GameObject overview_cube;
	private GameObject overviewCanvas;

	private Camera overviewCamera_cam;
	private Text overviewCanvas_text;

	//**************FLAGS****************
	public bool showingOverviewScreen = false;
	private float overviewCanvas_text_alpha = 1;
	/// <summary>
	/// While an overview slide is running this stays true, so ZoomOut cannot start a second slide.
	/// </summary>
	private bool transitioning = false;
	private bool textRendering = false;

	//***********OUTLINE CHANGES************
	private SkinnedMeshRenderer smr;
	private Material player_outline;
	private Material player_noOutline;
	private Material[] mat_group_outline_yes;
	private Material[] mat_group_outline_no;

	//***************AUDIO**************
	private AudioScript audioScript;

	public bool zoomingBool = false;
	private int pinchFrameCount;
	private Button zoomOutButton_comp;

	/// <summary>
	/// The angle is in radians (pi/4, 45 degrees) and is fed to Mathf.Sin and Mathf.Cos when the
	/// overview position is placed.
	/// </summary>
	public float zoomOutAngle = 0.7853982f;

	public float cameraRotateAngle;

	private Image zoomOutButton_img_comp;
	private GameObject player_floor;

	private TiltShift tiltShift_comp;
	private LensAberrations lensAberr_comp;
	private Ascii ascii_comp;

	private bool bossLevel = false;

	/// <summary>
	/// This raises the point the camera looks at to 2 units above the floor.
	/// </summary>
	private Vector3 zoomCenterOffset = new Vector3 (0,2,0);

	public GameObject bossBody_obj;

	public Material wallGlassMat;
	
	// Use this for initialization
	void Awake () {
		origin = transform.position;
		cam = GetComponent<Camera> ();
		input_script = GetComponent<Input_script> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		player_script = player.GetComponent<CubeMover> ();

		tiltShift_comp = cam.GetComponent<TiltShift> ();
		lensAberr_comp = cam.GetComponent<LensAberrations> ();
		ascii_comp = cam.GetComponent<Ascii> ();

		// GameObject.Find only finds active objects, so the button must be active in the scene
		// when this runs.
		GameObject.Find ("ZoomButton").SetActive (false);
		//fetch the keep zoomsaved pref
		float tempCamSizeInit = PlayerPrefs.GetFloat ("orthoSize", 8);
		// The saved zoom acts as the minimum but is never below 8. A saved 6 gives 8 and a saved
		// 12 gives 12. When the key is missing, the default is 8.
		if (tempCamSizeInit >= 8)
			camSize_min = tempCamSizeInit;
		else
			camSize_min = 8f;

		camSize_detected = 5f;
		camSize_max = 20f;
		camSize_death = 3f;
		camSize = camSize_min;
		cam.orthographicSize = camSize;

		portraitMultiplier = 2.2f;

		zoomTimerMax = 5f;
		zoomTimer = 3f;
	}
	void Start () {
		followPlayer = true;

		// Normalize keeps the direction and the length is then set: 20 in dream mode,
		// cameraDistance otherwise. A zero offset stays zero.
		if (input_script.CheckDreamMode () == true) {
			cameraOffset.Normalize();
			cameraOffset = cameraOffset * 20;
		} else {
			cameraOffset.Normalize ();
			cameraOffset = cameraOffset * cameraDistance;
		}
		// The first placement is a snap, with no easing.
		transform.position = player.transform.position + cameraOffset;

		audioScript = GameObject.FindGameObjectWithTag ("AudioFolder").GetComponent<AudioScript> ();


        player_floor = player_script.GetClosestSquareFloor();
		SetupOverviewCam ();
	}
	void Update () {

		// For example, a size of 8.05 with a minimum of 8 gives false. A size of 8.2 gives true.
		if (Mathf.Abs (cam.orthographicSize - camSize_min) > 0.1f) {
			zoomingBool = true;
		} else {
			zoomingBool = false;
		}

		CameraZoom_Timed ();

	}

	/// <summary>
	/// This only sets the flags, the target size and the effects. The actual movement and zoom
	/// happen later in CameraZoom_Timed. Turning following off also enables the Ascii effect at
	/// amount 0.1. Outside boss levels it resets the angle to 45 degrees and aims at the nearest
	/// floor.
	/// </summary>
	public void Change_FollowPlayer(bool followPlayer_arg)
	{
		if (followPlayer_arg == true) {
			camSize = camSize_min;
			ascii_comp.enabled = false;

			followPlayer = true;
		} else {
			ascii_comp.enabled = true;
			ascii_comp.amount = 0.1f;

			followPlayer = false;

			if (!bossLevel) {
				zoomOutAngle = 0.7853982f;
				player_floor = player_script.GetClosestSquareFloor ();
				transform.LookAt (player_floor.transform.position + zoomCenterOffset);
			}

		}
	}

	/// <summary>
	/// The sign of z and w is flipped before the quaternion is turned into Euler angles.
	/// </summary>
	private static Vector3 GyroToVector(Quaternion q) {
		return new Quaternion (q.x, q.y, -q.z, -q.w).eulerAngles;
	}

	public void set_bossLevel(){
		bossLevel = true;
	}

	public void Cancel_bossLevel(){
		bossLevel = false;
	}
	
	/// <summary>
	/// Unscaled time keeps the camera at full speed during slow motion. At 60 fps lerpScale is
	/// about 0.083, so each frame closes about 8% of the gap. Going from 20 toward 8, the next
	/// frame is about 19.0.
	/// </summary>
	private void CameraZoom_Timed(){
		float lerpScale = Time.unscaledDeltaTime*5f;
		cam.orthographicSize = Mathf.Lerp (cam.orthographicSize, camSize, lerpScale);
		if (!cam.orthographic) {
			followPlayer = true;

			if (bossLevel == true) {
				// In boss levels the camera centres on the midpoint between the player and the
				// boss body.
				Vector3 lerpedPosition = Vector3.Lerp (player.transform.position, bossBody_obj.transform.position, 0.5f);
			
				if(player_script.alive == true){
					transform.position = Vector3.Lerp (transform.position, lerpedPosition + cameraOffset, lerpScale);

					// The offset is set to its new length after the move, so the change shows from
					// the next frame. Its length is cameraDistance while the player is alive and
					// 15 after death.
					cameraOffset.Normalize ();
					cameraOffset = cameraOffset * cameraDistance;
					
				} else {
					cameraOffset.Normalize();
					
					cameraOffset = cameraOffset * 15;

					transform.position = Vector3.Lerp (transform.position, player.transform.position + cameraOffset, lerpScale);
				}

			
			} else {
					transform.position = Vector3.Lerp (transform.position, player.transform.position + cameraOffset, lerpScale);

			}
				
			
		} else {
			if (followPlayer == true) {
				if(playerAlive == true){
					// The target is clamped into the range from camSize_min to camSize_max only
					// while the player is alive.
					camSize = Mathf.Clamp(camSize,camSize_min,camSize_max);
				}

				transform.position = Vector3.Lerp (transform.position, player.transform.position + cameraOffset, lerpScale);
				// The rotation is set directly each frame, with no easing.
				transform.eulerAngles = camRotationAngle;
			} else {
				if (bossLevel == false) {
	
					// The floor is looked up again each frame, so the framing follows the player
					// to new floors.
					player_floor = player_script.GetClosestSquareFloor ();
					camSize = 14;

					transform.LookAt (player_floor.transform.position + zoomCenterOffset);

					// At the default 45 degrees, sin and cos times -23.593 are both about -16.68.
					// The camera then heads to the floor plus (-16.68, 23.2, -16.68), at half the
					// normal lerp speed.
					float tempLength = -23.593f;

					float zDist = Mathf.Sin(zoomOutAngle) * tempLength;
					float yDist = Mathf.Cos(zoomOutAngle) * tempLength;


					transform.position = Vector3.Lerp (transform.position, player_floor.transform.position + new Vector3(zDist, 23.2f, yDist), lerpScale / 2);
				}
			}

			// This runs after the clamp, so boss levels force a target of 16 in orthographic mode.
			if (bossLevel == true) {
				camSize = 16;
			}
			
		}
	}

	/// <summary>
	/// A lerp with t = 1 returns its end point, so this snaps the camera onto the player offset.
	/// </summary>
	public void CameraPosReset(){
			transform.position = Vector3.Lerp (transform.position, player.transform.position + cameraOffset, 1f);
	}

	public void ZoomOut(){
		if (transitioning == false) {
			StartCoroutine (OverviewScreen ());
		}
	}

	/// <summary>
	/// StopAllCoroutines also ends any running slow motion or zoom. The counters are zeroed so the
	/// two new coroutines pass their guards.
	/// </summary>
	public void ShowEnd(){
		StopAllCoroutines ();
		coroutineCounter = slowMoCounter = 0;
		StartCoroutine (ZoomCamera (1.5f));
		StartCoroutine (StartSlowMo (2.0f));
	}

	public void DeathCamAngle(){
		playerAlive = false;
		followPlayer = true;
		camSize = camSize_death;
		StopAllCoroutines ();
		coroutineCounter = slowMoCounter = 0;
		// The slow-motion coroutine may have been stopped at scale 0.3, so the time scale is
		// restored here.
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Each step lerps from the current value with t = i/10, which gives an ease-out. Hiding runs
	/// 11 steps and ends at t = 1, exactly on its targets. Showing runs 10 steps, ends at t = 0.9,
	/// and stops near x 0 and scale -5. The z scale is the negated x scale.
	/// </summary>
	public IEnumerator OverviewScreen(){
		float frames = 10f;
		transitioning = true;
		float width = cam.rect.width;
		float overviewX = overview_cube.transform.position.x;
		float overviewScale = overview_cube.transform.localScale.x;
		if (showingOverviewScreen == true) {
			showingOverviewScreen = !showingOverviewScreen;
			for (float i = 0; i < (frames+1); i++) {
				overviewX = Mathf.Lerp (overviewX, 1f, i / frames);
				overviewCamera_cam.rect = new Rect(overviewX, 0.0f, 1.0f, 1.0f);
				overviewScale = Mathf.Lerp (overviewScale, 0f, i / frames);
				overview_cube.transform.localScale = new Vector3(overviewScale, 1f, -overviewScale);
				// WaitForSeconds counts scaled time, so the slide slows down during slow motion.
				yield return new WaitForSeconds(Time.fixedDeltaTime);
				
			}
			overviewCamera_cam.enabled = false;
			overview_cube.SetActive(false);
			transitioning = false;
			yield return null;
		} else {
			showingOverviewScreen = !showingOverviewScreen;
			overview_cube.SetActive(true);
			overviewCamera_cam.enabled = true;
			for (float i = 0; i < frames; i++) {
				overviewX = Mathf.Lerp (overviewX, 0.0f, i / frames);
				overviewCamera_cam.rect = new Rect(overviewX, 0.0f, 1.0f, 1.0f);
				overviewScale = Mathf.Lerp (overviewScale, -5f, i / frames);
				overview_cube.transform.localScale = new Vector3(overviewScale, 1f, -overviewScale);
				yield return new WaitForSeconds(Time.fixedDeltaTime);

			}
			transitioning = false;
			yield return null;
		}
	}




	/// <summary>
	/// Any target other than the maximum is switched to the maximum. Only the maximum itself goes
	/// back to the minimum.
	/// </summary>
	public IEnumerator ChangeZoom(){

		if (camSize == camSize_max) {
			camSize = camSize_min;
		} else {
			camSize = camSize_max;
		}
		
		yield return null;
		
	}

	/// <summary>
	/// The first call zooms out to the maximum and stops following. A call made while another is
	/// waiting (counter 1) skips the zoom-out and restores right away. The wait is in scaled
	/// seconds times the timeScale at the moment of the call. At scale 0.3 a length of 1.5 gives
	/// 0.45 scaled seconds, which is 1.5 real seconds while the scale holds.
	/// </summary>
	public IEnumerator ZoomCamera(float zoomLength){
		coroutineCounter = Mathf.Clamp (coroutineCounter, 0, 1);

		if (coroutineCounter == 0) {

			coroutineCounter++;
			followPlayer = false;
			camSize = camSize_max;

			yield return new WaitForSeconds(zoomLength*Time.timeScale);
		}
	
		// Following and the minimum size come back when this run did the zoom-out or the target is
		// still more than 1 above the minimum.
		if (coroutineCounter == 1 || camSize - camSize_min > 1) {
			coroutineCounter = 0;
			followPlayer = true;
			camSize = camSize_min;
			yield return null;
		}
		
	}

	//**************SETUP FUNCTIONS**************************
	private void SetupOverviewCam(){
		//camera
		overviewCam_prefab = Resources.Load("overviewCam") as GameObject;
		
		// The overview cube is parented to this camera, laid flat, and given zero scale. It stays
		// invisible until OverviewScreen grows it.
		overviewCam_obj = Instantiate(overviewCam_prefab);
		
		overviewCam_obj.transform.position = origin;
		
		//cube in world
		overview_cube = Instantiate(Resources.Load("overviewCube")) as GameObject;
		overview_cube.transform.parent = transform;
		overview_cube.transform.localPosition = new Vector3(5.6f,0,10f);
		overview_cube.transform.localEulerAngles = new Vector3(90f, 0, 0);
		overview_cube.transform.localScale = new Vector3(0f,0f,0f);
		
		//camera components
		overviewCamera_cam = overviewCam_obj.GetComponent<Camera>();
		// The overview camera's size is 3 more than the main camera's size at setup time.
		overviewCamera_cam.orthographicSize = cam.orthographicSize+3;
		
		//canvas
		overviewCanvas = Instantiate(Resources.Load("overviewCanvas")) as GameObject;
		overviewCanvas.GetComponent<Canvas>().worldCamera = GetComponent<Camera>();
		// The Text is expected on the canvas's first child.
		overviewCanvas_text = overviewCanvas.transform.GetChild (0).GetComponent<Text>();
		
		overview_cube.SetActive(false);
		
		//outline components
		smr = player.GetComponentInChildren<SkinnedMeshRenderer> ();
		player_outline = Resources.Load("player_outline") as Material;
		player_noOutline = Resources.Load("player_no_outline") as Material;
		
		mat_group_outline_yes = new Material[]{player_outline};
		mat_group_outline_no = new Material[]{player_noOutline};
		
		overviewCamera_cam.enabled = false;
	}
	
	/// <summary>
	/// The canvas is placed at colPos x and z, at the player's height minus 0.55 plus offset.y. The
	/// text is then revealed one character per two fixed timesteps, with a typing sound for each.
	/// "Hi" shows "H", then "Hi". An empty string leaves the text empty.
	/// </summary>
	public IEnumerator ShowText(string text_col, Vector3 colPos, int fontSize, Vector3 angle, Vector3 offset){
		float textCanvasHeight = player.transform.position.y - 0.55f + offset.y;
		Vector3 canvasPos = new Vector3 (colPos.x,textCanvasHeight,colPos.z);
		overviewCanvas.GetComponent<RectTransform>().anchoredPosition3D = canvasPos;
		overviewCanvas.GetComponent<RectTransform>().eulerAngles = angle;
		
		overviewCanvas_text_alpha = 5f;
		
		textRendering = true;
		if (showingOverviewScreen == false) {
		}
		overviewCanvas_text.fontSize = fontSize;
		overviewCanvas_text.text = string.Empty;
		yield return new WaitForSeconds(Time.deltaTime);

		char[] charArray = text_col.ToCharArray();
		for (int i = 0, len = charArray.Length; i < len; i++)
		{
			char[] tempCharArray = new char[i+1];
			for (int b = 0; b < tempCharArray.Length; b++) {
				tempCharArray[b] = charArray[b];
			}

			string inputString = new string(tempCharArray);
			overviewCanvas_text.text = inputString;
			
			audioScript.PlayTyping();
			yield return new WaitForSeconds(Time.fixedDeltaTime*2);
		}

		yield return null;
	}

	/// <summary>
	/// After 5 seconds this trims one character from the end per step: "Hi" shows "Hi", then "H",
	/// then it is cleared.
	/// </summary>
	private IEnumerator DeleteText(char[] charArray){
		
		yield return new WaitForSeconds (5f);
		for (int i = 0, len = charArray.Length; i < len; i++)
		{
			char[] tempCharArray = new char[charArray.Length-i];
			for (int a = 0; a < tempCharArray.Length; a++) {
				tempCharArray[a] = charArray[a];
			}
			
			string inputString = new string(tempCharArray);
			overviewCanvas_text.text = inputString;
			yield return new WaitForSeconds(Time.fixedDeltaTime);
			
		}
		overviewCanvas_text.text = string.Empty;
		yield return null;
	}

	public IEnumerator StartSlowMo(float slowLength){
		if (slowMoCounter == 0) {
			
			print ("starting slow mo");
			slowMoCounter++;
			
			Time.timeScale = 0.3f;
			
			yield return new WaitForSeconds(slowLength*Time.timeScale);
			slowMoCounter--;
			Time.timeScale = 1f;
			yield return null;
		}
	}

	/// <summary>
	/// This compares the distance between two fingers last frame and this frame. When they close by
	/// more than 30 pixels, following stops. When they spread by more than 30, following resumes.
	/// </summary>
	private void LookForPinchGesture(){
		if (Input.touchCount >= 2) {
						Touch touchZero = Input.GetTouch (0);
						Touch touchOne = Input.GetTouch (1);
			
						Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
						Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
						float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
						float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
						float deltaMagnitudeDifference = prevTouchDeltaMag - touchDeltaMag;
			
						// Only pinches that start narrower than two thirds of the screen width
						// count. A trigger also needs more than 10 frames since the last one, and
						// the counter grows on every call.
						if (prevTouchDeltaMag < Screen.width * 0.66f) {
								if (deltaMagnitudeDifference > 30 && pinchFrameCount > 10) {
										pinchFrameCount = 0;
										followPlayer = false;
										input_script.ResetPositionToCurrentPos();
										

								}
								if (deltaMagnitudeDifference < -30 && pinchFrameCount > 10) {
										pinchFrameCount = 0;
										followPlayer = true;
										input_script.ResetPositionToCurrentPos();

										

								}

						}
				}
		pinchFrameCount++;
	}

	/// <summary>
	/// These offsets are not normalized here, so their raw lengths apply until something rescales
	/// cameraOffset.
	/// </summary>
	public void Set_Perspective_True(bool mode)
	{
		if (mode)
		{
			cam.orthographic = false;
			cameraOffset = new Vector3 (-10, 10, -10);
		}
		else
		{
			cam.orthographic = true;
			cameraOffset = new Vector3 (-13.5f, 15, -13.5f);
	}
}

	/// <summary>
	/// The orthographic angle here matches the default camRotationAngle.
	/// </summary>
	public void Persp_Test(){
		if (cam.orthographic) {
			cam.orthographic = false;
			cam.transform.localEulerAngles = new Vector3(65,45,0);
			cameraOffset = new Vector3 (-4.5f, 14, -4.5f);
		} else {
			cam.orthographic = true;
			cam.transform.localEulerAngles = new Vector3(37.841300f, 45, 0);
			cameraOffset = new Vector3 (-13.5f, 15, -13.5f);
		}
	}
}
