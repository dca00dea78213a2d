/*
 * Drives the player's input, the rewind ("recall") mechanic and the slow motion that follows
 * detection, all from the camera object. Awake and Start cache scene objects found by tag or type,
 * the UI buttons and the camera effects, then size the player's position history; FixedUpdate
 * shifts that history by one slot per physics tick. Update and LateUpdate turn mouse, touch,
 * keyboard, controller or on-screen joystick input into raycastPoint, charge the recall meter, and
 * slow time while the player is detected. Listen_RecallButton starts the Recall coroutine, which
 * freezes time and maps two sliders onto history indices for the player and for the recorded world
 * objects, until ExitRecall restores control and tells those objects to leave recall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Expects to sit on the camera object: Start reads Camera, CameraControl and the image effect
/// components from this same GameObject, and Awake parents the cloned target marker under this
/// object's parent.
/// </summary>
public class Input_script : MonoBehaviour
{

    private int layerMask = (1 << 8); // Only raycast at layer 8


    /// <summary>
    /// Camera on this object; only the glitch coroutine changes its clear flags.
    /// </summary>
    private Camera cam;

    /// <summary>
    /// Set to a prefab in the Inspector; Awake replaces the reference with a scene clone, so later
    /// code moves the clone and not the asset.
    /// </summary>
    public GameObject targetGraphicObj;
    public Vector3 targetGraphicOffset = Vector3.zero;
    /// <summary>
    /// First child of the target marker; Update spins it about its local Z axis.
    /// </summary>
    private GameObject targetGraphicImg;

    /// <summary>
    /// Degrees added to the marker's spin each frame: -3 while the agent moves, then 30% of the
    /// remainder is taken off per frame once it stops.
    /// </summary>
    private float targetGraphicSpinRate;

    /// <summary>
    /// World position of the last tap, from ScreenToWorldPoint at a depth of minus this object's z.
    /// </summary>
    public Vector2 touchPointToWorld;
    /// <summary>
    /// Point the player is steered toward: CalcRay sets it from a tap, direct control sets it one
    /// unit from the player along the input direction, and recall exit, restart and IgnoreClick
    /// reset it to the player's own position.
    /// </summary>
    public Vector3 raycastPoint;


    /// <summary>
    /// Takes the hit point instead of raycastPoint when CalcRay runs with movePlayer false.
    /// </summary>
    private Vector3 dummyPoint;

    private GameObject player;
    private NavMeshAgent playerAgent;
    private PlayerSkills skill_script;



    /// <summary>
    /// True while fewer than slowmoTimerThresh unscaled seconds have passed since the player was
    /// last detected.
    /// </summary>
    public bool inputScript_detected;

    public bool clicked;
    public float doubleClickTimer;
    public float doubleclickSpeed = 0.3f;

    public bool doubleClicked;

    public Sprite[] icons;
    public Sprite[] superHotImages;

    /// <summary>
    /// While set, Update forces Time.timeScale back to 1 every frame and CalcRay ignores taps.
    /// </summary>
    public bool levelEnded;
    /// <summary>
    /// True when the touch being examined lies over a gameplay button rect; Update clears it on
    /// each unpaused frame before the touches are scanned.
    /// </summary>
    public bool UIhovering;
    /// <summary>
    /// Same test as UIhovering, but for touches that end this frame; it decides whether a release
    /// counts as a move command.
    /// </summary>
    private bool endUIHovering;


    private int level;


    private UI_script ui_script;
    private CameraControl camControl;



    /// <summary>
    /// Gameplay buttons and their rects, used to tell whether a touch lands on the UI. Start
    /// rebuilds both through RecheckGameplayButton, which appends the hack button.
    /// </summary>
    private GameObject[] gameplayButtons;
    private Gameplay_UI_script[] gameplay_UI_script_group;
    private RectTransform[] gameplayButtons_rect_group;

    private Button SuperHotButton_comp;
    private Image SuperHotButton_img_comp;
    public GameObject Superhot_obj;


    public GameObject Decoy_obj;

    public GameObject Rewind_obj;
    public Button RewindButton_Comp;
    private Button DummyButton_Comp;
    private Image RewindButton_img_comp;
    private Image rewindButton_backgroundImg_comp;
    /// <summary>
    /// Fill and background images of the rewind button; Update eases both in scale each frame.
    /// </summary>
    private RectTransform[] rewindButton_img_rects;


    private Color SuperHotButton_engaged_color;
    private Color SuperHotButton_unengaged_color;
    /// <summary>
    /// Set when a recall starts and cleared by ExitRecall.
    /// </summary>
    private bool superHotEngaged;



    private UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration camVignette;
    private UnityStandardAssets.ImageEffects.MotionBlur motionBlur;
    private UnityStandardAssets.ImageEffects.BloomOptimized bloom_opt;
    private UnityStandardAssets.CinematicEffects.LensAberrations lensAberr;
    private GlitchEffect glitchEffect_comp;

    /// <summary>
    /// Player position history, one slot per FixedUpdate: index 0 is the oldest sample and the last
    /// index the newest. ResetPastFrames sets its length to pastFrames.
    /// </summary>
    public Vector3[] playerPastPositions;
    /// <summary>
    /// Euler angles kept in step with playerPastPositions, slot for slot.
    /// </summary>
    private Vector3[] playerPastRotations;
    private Vector3 destPastPosition;
    private Vector3 destPastRotation;



    /// <summary>
    /// True from the recall button press until ExitRecall. It stops history recording in
    /// FixedUpdate and ends the Recall coroutine's loop.
    /// </summary>
    public bool recalling;

    private CapsuleCollider player_col;
    private CubeMover player_script;
    /// <summary>
    /// Set true when the mouse button or a touch is released off the UI; LateUpdate passes it to
    /// CalcRay to choose between moving the player and only updating dummyPoint.
    /// </summary>
    private bool movePlayer = true;

    /// <summary>
    /// While true, Update shows the ghost markers at both ends of the history and draws the dotted
    /// path between them.
    /// </summary>
    private bool showPastGhost;
    private GameObject rewind_ghost_obj;
    private GameObject rewind_ghost_obj_2;
    private Material trailMat_active;
    private Material trailMat_inactive;
    private GameObject dummyPlayer;
    private dummyPlayer_script dummy_script;



    /// <summary>
    /// Built in Start as (0, dummyHeight, 0).
    /// </summary>
    private Vector3 dummyHeightVec;
    private float dummyHeight = 3f;

    /// <summary>
    /// Cleared as soon as an arrow key, joystick button 7 or a movement axis is used;
    /// Set_Joystick_OR_Tap sets it from the joystick preference.
    /// </summary>
    public bool mouseMode = true;

    /// <summary>
    /// Number of history slots; 600 until ResetPastFrames recomputes it from the rewind length
    /// during Start.
    /// </summary>
    int pastFrames = 600;


    /// <summary>
    /// Read only through GetRecallFrameCount.
    /// </summary>
    private static float recallFrameCount = 30f;

    /// <summary>
    /// Number of trail dots and of line renderer points; InitTrailDots sets it to 90.
    /// </summary>
    private int numberOfGhostTrailDots;
    public Sprite dot;
    public GameObject[] trailDotsArray;

    public AudioSource[] audiosources;

    AudioScript audio_script;
    Ambience_B ambience_script;

    public AudioMixerGroup masterMixer;

    float dryLevel;
    float roomLevel;



    //hackButton stuff_________________________
    public bool joystickConnected;
    /// <summary>
    /// True when the on-screen joystick replaces tap-to-move; forced false while a physical
    /// controller is connected.
    /// </summary>
    public bool mobileJoystick;
    private Vector2 touchPoint;
    /// <summary>
    /// Cleared at the start of each Update and set when an active touch lands off the UI, so
    /// LateUpdate only casts rays for touches seen this frame.
    /// </summary>
    private bool touching;


    public GameObject hackButton_obj;
    private hackButton hackButton_script;

    //joystick__________________________________
    public GameObject joystickCanvas;
    /// <summary>
    /// Joystick component inside the spawned canvas; LateUpdate reads its controllerOutput while
    /// mobileJoystick is set.
    /// </summary>
    private Joystick joystick_comp;




    /// <summary>
    /// Lists of objects that keep their own history. ResetPastFrames, the Recall coroutine and
    /// ExitRecall walk these lists. Awake fills them and UpdateObjectArrays rebuilds them.
    /// </summary>
    public enemySc[] enemy_scripts;
    private drone_enemy[] drone_scripts;
    private turret_collision[] turret_scripts;
    private WIres_parent[] wires_parent_scripts;

    /// <summary>
    /// Keeps its Inspector value when no object is tagged Centrifuge; every use checks it for null.
    /// </summary>
    [SerializeField]
    private Centrifuge_script centrifuge_script;

    private Reflector[] reflector_scripts;


    /// <summary>
    /// Optional Inspector reference; checked for null before each use.
    /// </summary>
    public introTimer introTimerScript;

    public CirclingMarutas_folder_script circling_marutas_script;

    [SerializeField]
    private SecurityTerminal[] terminal_scripts;

    /// <summary>
    /// Read from the lowPowerMode preference in Start. While false, a recall turns on the lens
    /// aberration and noise effects.
    /// </summary>
    public bool lowPowerMode;
    /// <summary>
    /// Set in Awake when this object's name contains "Dream"; while set, automatic slow motion does
    /// not run.
    /// </summary>
    private bool dreamMode;

    private Scene_activateObj[] scene_scripts;

    /// <summary>
    /// While set, the recall button cannot start a recall.
    /// </summary>
    public bool robotDanceBool;

    /// <summary>
    /// Evasion bookkeeping for ManipulateTime: the timer sums unscaled seconds of slowdown, and the
    /// flag allows one count per unbroken slowdown.
    /// </summary>
    private bool evasionCount_counted;
    public int evasionCount;
    float evasionTimer;

    /// <summary>
    /// Rotation applied to stick and keyboard input before it becomes a direction: 45° about Y by
    /// default, none in scenes whose name contains "memory", or whatever SetControllerOffset sets.
    /// </summary>
    private Quaternion controllerOffsetQ;

    public WheelyBoss_script boss_script;

    /// <summary>
    /// Assigned in the Inspector; UpdateObjectArrays does not refresh this list.
    /// </summary>
    public List<HackableMonolith> monolith_scripts;

    /// <summary>
    /// Swapped onto the rewind button: play_sprite while recalling, rewind_sprite after ExitRecall.
    /// </summary>
    public Sprite rewind_sprite;
    public Sprite play_sprite;
    /// <summary>
    /// Recall charge from 0 to 1. Starting a recall needs at least recallMeterThreshold. LateUpdate
    /// charges it, Update clamps it, and Recall empties it.
    /// </summary>
    [SerializeField]
    float recallMeter = 1f;

    /// <summary>
    /// Pop-up that reports a hacked recharge. Update eases its scale back to 1 and fades its text
    /// as recallMeterNumColor_LerpVal climbs from 0 to 1 over eight scaled seconds.
    /// </summary>
    private RectTransform recallMeterNum_rectTrans; 
    private Text recallMeterNum_text;
    private float recallMeterNumColor_LerpVal = 1f;
    float timeScale = .5f;
    float chromaticTimeScale = 17.5f;
    /// <summary>
    /// Unscaled seconds since the player was last detected. Starting at 100 puts it above both
    /// thresholds, so neither lens aberration nor slow motion runs before the first detection.
    /// </summary>
    float lensAberrTimer = 100f;

    /// <summary>
    /// Minimum meter to start a recall; above it the rewind icon also fades toward the ready color.
    /// </summary>
    float recallMeterThreshold = .95f;
    /// <summary>
    /// Seconds for a full charge; Update overwrites it each frame with the skill's
    /// RewindChargeTime.
    /// </summary>
    float recallChargeTime = 6f;
    /// <summary>
    /// Meter added by RechargeRecallMeter_Hacked; 0.5 matches the "+ 1/2" pop-up text.
    /// </summary>
    private static float chargeAmount = .5f;

    /// <summary>
    /// Real seconds spent in the current recall. The recall button only exits once this passes 0.3,
    /// and ExitRecall resets it to 0.
    /// </summary>
    float recallButtonTimer;

    public doorScript doorScript_component;

    Image slowmo_timer_img_comp;

    Text onDeviceConsole_textComp;

    /// <summary>
    /// recallSlider scrubs the player's own history and recallSlider2 scrubs the world objects;
    /// both read 1 at the present and 0 at the oldest slot.
    /// </summary>
    Slider recallSlider;
    Slider recallSlider2;
    /// <summary>
    /// Rewind icon tint: red while charging, white when ready.
    /// </summary>
    Color recallColor_charging = new Color(.85f, 0f, 0f, 1f);
    Color recallColor_ready = new Color(1f, 1f, 1f, 1f);

    Button local_global_recallSetting_button;
    Text local_global_recallSettingText;


    /// <summary>
    /// Toggled by ChangeRecallSetting. Start sets it true and then toggles it once, so play begins
    /// in local mode.
    /// </summary>
    public bool recallSetting_global_bool;


    /// <summary>
    /// Slider values kept for the two modes; both reset to 1 when a recall starts.
    /// </summary>
    private float local_recallVal = 1f;
    private float global_recallVal = 1f;

    /// <summary>
    /// Two-line labels with the active mode in bold; Local_Global_string_localize rebuilds them
    /// from localized text.
    /// </summary>
    private string localGlobal_localBolded = "<b>LOCAL</b>\nGLOBAL";
    private string localGlobal_globalBolded = "LOCAL\n<b>GLOBAL</b>";

    public CameraClearFlags recallClearFlag = CameraClearFlags.Depth;

    /// <summary>
    /// Count of touches seen in the last multitouch scan, in any phase.
    /// </summary>
    private int touchCount;
    public bool audioSources_updated;

    /// <summary>
    /// Dotted line drawn through the history, and its material; Update writes real time into the
    /// material's _UnscaledTime each frame while the path is shown.
    /// </summary>
    LineRenderer pastLocLR;
    Material dottedLineMaterial;

    /// <summary>
    /// Unscaled seconds after the last detection during which lens aberration (3) and automatic
    /// slow motion (0.4) stay active.
    /// </summary>
    private static float lensAberrTimerThresh = 3f;
    private static float slowmoTimerThresh = 0.4f;


    /// <summary>
    /// Current history length; Recall passes it minus one to enemies as their starting slot.
    /// </summary>
    public int GetPastFrames()
    {
        return pastFrames;
    }

    /// <summary>
    /// Pitch that audio eases toward while recalling; the default -2 plays the sources backwards at
    /// double speed.
    /// </summary>
    private float recall_audio_speed = -2f;

    public void Set_Recall_Audio_Speed(float speed)
    {

        recall_audio_speed = speed;
    }


    public float GetRecallFrameCount()
    {
        return recallFrameCount;
    }

    public bool CheckDreamMode()
    {
        return dreamMode;
    }

    /// <summary>
    /// Builds 90 translucent sprite dots under a new parent, plus a line renderer with the same
    /// number of points, so index i of the dot array and of the line positions refer to the same
    /// sample. It reads player, so Start calls it only after finding the player.
    /// </summary>
    void InitTrailDots()
    {
        numberOfGhostTrailDots = 90;

        trailDotsArray = new GameObject[numberOfGhostTrailDots];
        Color color = new Color(1f, 1f, 1f, .3f);
        Vector3 size = new Vector3(.5f, .5f, .5f);

        GameObject parentObj = new GameObject();

        for (int i = 0; i < trailDotsArray.Length; i++)
        {
            GameObject dotObj = new GameObject();
            dotObj.transform.parent = parentObj.transform;

            dotObj.transform.localScale = size;

            dotObj.transform.eulerAngles = new Vector3(37.8413f, 45f, 0);

            dotObj.transform.position = player.transform.position;
            SpriteRenderer spriteRenderer = dotObj.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = dot;
            spriteRenderer.color = color;

            trailDotsArray[i] = dotObj;
        }

        GameObject pastPath = new GameObject("pastLocLR_obj");
        pastLocLR = pastPath.AddComponent<LineRenderer>();
        pastLocLR.positionCount = numberOfGhostTrailDots;

        pastLocLR.startWidth = 0.1f;
        pastLocLR.endWidth = 0.1f;

        pastLocLR.receiveShadows = false;
        pastLocLR.shadowCastingMode = ShadowCastingMode.Off;

        pastLocLR.useWorldSpace = true;

        // Resources.Load returns null when the asset is absent, and the cast then leaves the line
        // without a material.
        dottedLineMaterial = Resources.Load("Custom_DottedLine3") as Material;
        pastLocLR.material = dottedLineMaterial;
    }


    /// <summary>
    /// Caches what is found by tag or type. Start and ResetPastFrames rely on these arrays being
    /// filled before they run.
    /// </summary>
    void Awake()
    {

        // Clones the assigned prefab into the scene and keeps the clone as the marker.
        targetGraphicObj = Instantiate(targetGraphicObj);
        targetGraphicObj.transform.parent = transform.parent;

        if (gameObject.name.Contains("Dream"))
        {
            dreamMode = true;
        }



        // Scene build index minus one.
        level = SceneManager.GetActiveScene().buildIndex - 1;

        ui_script = GameObject.FindGameObjectWithTag("UI").GetComponent<UI_script>();
        slowmo_timer_img_comp = GameObject.Find("Slowmo_timer").GetComponent<Image>();
        // The console text is cached before its object is hidden, because GameObject.Find skips
        // inactive objects; ButtonPrint can still write to the cached component.
        onDeviceConsole_textComp = GameObject.Find("OnDeviceConsole").GetComponent<Text>();
        GameObject.Find("OnDeviceConsole").SetActive(false);




        // The rect group built here has one spare slot. Start rebuilds it through
        // RecheckGameplayButton, which puts the hack button in the last slot.
        gameplayButtons = GameObject.FindGameObjectsWithTag("Button");
        gameplay_UI_script_group = new Gameplay_UI_script[gameplayButtons.Length];
        gameplayButtons_rect_group = new RectTransform[gameplayButtons.Length + 1];


        audio_script = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<AudioScript>();
        ambience_script = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<Ambience_B>();

        for (int i = 0; i < gameplayButtons.Length; i++)
        {
            gameplay_UI_script_group[i] = gameplayButtons[i].GetComponent<Gameplay_UI_script>();
            gameplayButtons_rect_group[i] = gameplayButtons[i].GetComponent<RectTransform>();


            // Buttons are told apart by substrings of their names. The rewind button needs its
            // fill image as child 1 and its background as child 0.
            if (gameplayButtons[i].name.Contains("SuperHotButton"))
            {
                SuperHotButton_comp = gameplayButtons[i].GetComponent<Button>();
                SuperHotButton_img_comp = gameplayButtons[i].GetComponent<Image>();
                Superhot_obj = gameplayButtons[i];
            }

            if (gameplayButtons[i].name.Contains("RewindButton"))
            {
                Rewind_obj = gameplayButtons[i];
                RewindButton_Comp = gameplayButtons[i].GetComponent<Button>();
                RewindButton_img_comp = gameplayButtons[i].transform.GetChild(1).GetComponent<Image>();
                rewindButton_backgroundImg_comp = gameplayButtons[i].transform.GetChild(0).GetComponent<Image>();

                rewindButton_img_rects = new RectTransform[2];
                rewindButton_img_rects[0] = RewindButton_img_comp.GetComponent<RectTransform>();
                rewindButton_img_rects[1] = rewindButton_backgroundImg_comp.GetComponent<RectTransform>();
            }

            if (gameplayButtons[i].name.Contains("DecoyButton"))
            {
                Decoy_obj = gameplayButtons[i];
                DummyButton_Comp = gameplayButtons[i].GetComponent<Button>();
            }
        }

        // The ghost markers are looked up before being hidden, since tag lookups skip inactive
        // objects; Update reactivates them while the past path is shown.
        rewind_ghost_obj = GameObject.FindGameObjectWithTag("Past");
        rewind_ghost_obj_2 = GameObject.FindGameObjectWithTag("Past2");
        rewind_ghost_obj.SetActive(false);
        rewind_ghost_obj_2.SetActive(false);





        hackButton_obj = GameObject.FindGameObjectWithTag("hackButton");
        hackButton_script = hackButton_obj.GetComponent<hackButton>();


        // FindGameObjectsWithTag runs once for the size and again for the loop; both calls must
        // return the same set for every slot to be filled.
        enemy_scripts = new enemySc[GameObject.FindGameObjectsWithTag("Enemy").Length];
        int index = 0;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy_scripts[index] = enemy.GetComponent<enemySc>();
            index++;
        }


        drone_scripts = new drone_enemy[GameObject.FindGameObjectsWithTag("Drone").Length];
        index = 0;
        foreach (GameObject drone in GameObject.FindGameObjectsWithTag("Drone"))
        {
            drone_scripts[index] = drone.GetComponent<drone_enemy>();
            index++;
        }


        terminal_scripts = new SecurityTerminal[GameObject.FindGameObjectsWithTag("Collectible").Length];
        index = 0;
        foreach (GameObject terminal in GameObject.FindGameObjectsWithTag("Collectible"))
        {
            terminal_scripts[index] = terminal.GetComponent<SecurityTerminal>();
            index++;
        }


        turret_scripts = new turret_collision[GameObject.FindGameObjectsWithTag("Turret").Length];
        index = 0;
        foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret"))
        {
            turret_scripts[index] = turret.GetComponent<turret_collision>();
            index++;
        }



        GameObject[] wires_parent_objs = GameObject.FindGameObjectsWithTag("Wires_parent");
        wires_parent_scripts = new WIres_parent[wires_parent_objs.Length];

        for (int i = 0; i < wires_parent_objs.Length; i++)
        {
            wires_parent_scripts[i] = wires_parent_objs[i].GetComponent<WIres_parent>();
        }

        // Levels without a Centrifuge-tagged object leave centrifuge_script at its Inspector
        // value.
        GameObject centrifuge_obj = GameObject.FindGameObjectWithTag("Centrifuge");

        if (centrifuge_obj != null)
        {
            centrifuge_script = centrifuge_obj.GetComponent<Centrifuge_script>();
        }

        // Scene activators and reflectors are found by component type rather than by tag.
        scene_scripts = FindObjectsOfType<Scene_activateObj>();

        reflector_scripts = FindObjectsOfType<Reflector>();

    }



    /// <summary>
    /// Player references come first because the marker placement, InitTrailDots and ResetPastFrames
    /// below all read them.
    /// </summary>
    void Start()
    {


        player = GameObject.FindGameObjectWithTag("Player");
        playerAgent = player.GetComponent<NavMeshAgent>();
        player_col = player.GetComponent<CapsuleCollider>();
        player_script = player.GetComponent<CubeMover>();
        skill_script = player.GetComponent<PlayerSkills>();



        cam = GetComponent<Camera>();
        camControl = GetComponent<CameraControl>();

        motionBlur = GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
        bloom_opt = GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();

        camVignette = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        lensAberr = GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>();
        glitchEffect_comp = GetComponent<GlitchEffect>();

        // A lowPowerMode preference of 1 means on.
        print("graphics level: " + PlayerPrefs.GetInt("lowPowerMode"));
        if (PlayerPrefs.GetInt("lowPowerMode") == 1)
        {
            lowPowerMode = true;

        }
        else
        {
            lowPowerMode = false;

        }

        // A slowmo preference of 0 keeps automatic slow motion; any other value turns it off and
        // hides the slow-motion timer image.
        if (PlayerPrefs.GetInt("slowmo") == 0)
        {
            autoSlowMo = true;


        }
        else
        {
            autoSlowMo = false;
            slowmo_timer_img_comp.enabled = false;
        }




        // Both branches run physics at 60 ticks per second, the rate ResetPastFrames assumes when
        // it turns rewind seconds into history slots; only the render cap differs (30 on mobile,
        // 60 elsewhere).
        if (Application.isMobilePlatform)
        {
            Application.targetFrameRate = 30;
            Time.fixedDeltaTime = 1 / 60f;
        }
        else
        {
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 1 / 60f;
        }


        lowPowerMode = false;
        if (lowPowerMode)
        {
            camVignette.enabled = false;
            lensAberr.enabled = false;

            UnityStandardAssets.ImageEffects.ColorCorrectionCurves ccc = GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();

            ccc.enabled = false;

            UnityStandardAssets.ImageEffects.BloomOptimized bo = GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
            bo.enabled = false;


        }
        else
        {
            camVignette.enabled = false;
            lensAberr.enabled = false;



        }

        // Mobile builds also drop colour correction, whatever the power setting.
        if (Application.isMobilePlatform)
        {
            UnityStandardAssets.ImageEffects.ColorCorrectionCurves ccc = GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
            ccc.enabled = false;
        }





        //------------------

        camVignette.enabled = false;


        //------------------


        SuperHotButton_engaged_color = new Color(1f, 1f, 1f, .8f);
        SuperHotButton_unengaged_color = new Color(1f, 1f, 1f, .6f);

        touchPointToWorld = GameObject.FindGameObjectWithTag("Player").transform.position;

        // The marker starts 0.57 units below the player's position.
        targetGraphicObj.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - .57f, player.transform.position.z);
        targetGraphicImg = targetGraphicObj.transform.GetChild(0).gameObject;


        dummyHeightVec = new Vector3(0f, dummyHeight, 0f);


        trailMat_active = Resources.Load("lightTrail_active") as Material;
        trailMat_inactive = Resources.Load("lightTrail_inactive") as Material;


        // A connected controller switches off mouse mode before Set_Joystick_OR_Tap runs, and that
        // method then refuses the on-screen joystick.
        if (Input.GetJoystickNames().Length > 0)
        {
            print(Input.GetJoystickNames()[0]);

            mouseMode = false;
            joystickConnected = true;
        }



        RewindButton_Comp.interactable = true;

        // The rewind and hack buttons are anchored to the bottom-right corner, 88 units in from
        // the edge, at heights 270 and 90.
        RectTransform rewindButton_rectTrans = Rewind_obj.GetComponent<RectTransform>();
        RectTransform hackButton_rectTrans = GameObject.FindGameObjectWithTag("hackButton").GetComponent<RectTransform>();


        Set_Joystick_OR_Tap();


        rewindButton_rectTrans.anchorMax = new Vector2(1, 0);
        rewindButton_rectTrans.anchorMin = new Vector2(1, 0);
        hackButton_rectTrans.anchorMax = new Vector2(1, 0);
        hackButton_rectTrans.anchorMin = new Vector2(1, 0);

        rewindButton_rectTrans.anchoredPosition = new Vector2(-88, 270);
        hackButton_rectTrans.anchoredPosition = new Vector2(-88, 90);



        // Rebuilds the gameplay button rect group with the hack button appended.
        CheckAchievementAbilities();


        // Every AudioSource present at this point; SetAudioSources refreshes the list later.
        audiosources =
           FindObjectsOfType(typeof(AudioSource)) as AudioSource[];


        if (SceneManager.GetActiveScene().name.Contains("memory"))
        {
            controllerOffsetQ = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            controllerOffsetQ = Quaternion.Euler(0, 45f, 0);
        }

        InitTrailDots();




        // Moving the player slider makes the camera follow the player, and moving the world slider
        // stops it.
        recallSlider = GameObject.FindGameObjectWithTag("RecallSlider").GetComponent<Slider>();
        recallSlider2 = GameObject.FindGameObjectWithTag("RecallSlider2").GetComponent<Slider>();

        recallSlider.onValueChanged.AddListener(delegate { camControl.Change_FollowPlayer(true); });
        recallSlider2.onValueChanged.AddListener(delegate { camControl.Change_FollowPlayer(false); });

        Local_Global_string_localize();

        // Set true, then toggled once by ChangeRecallSetting, so play starts in local mode with
        // the camera following the player.
        recallSetting_global_bool = true;
        ChangeRecallSetting();

        // The sliders stay hidden until a recall shows them.
        recallSlider.gameObject.SetActive(false);
        recallSlider2.gameObject.SetActive(false);


        // Sizes and fills the histories. This must come after the player lookup above and after
        // Awake has filled the object arrays.
        ResetPastFrames();


        // Cached for Update, which scales and fades this pop-up every frame.
        GameObject recallMeterNumObj = GameObject.Find("RecallMeterNum");
        recallMeterNum_rectTrans = recallMeterNumObj.GetComponent<RectTransform>();
        recallMeterNum_text = recallMeterNumObj.GetComponent<Text>();





    }

    /// <summary>
    /// Shows the hack button by enabling its Image; the GameObject's active state is not changed.
    /// </summary>
    public void EnableHackButton()
    {
        hackButton_obj.GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Shows both the button's own Image and its background image on child 0.
    /// </summary>
    public void EnableRewindButton()
    {
        Rewind_obj.GetComponent<Image>().enabled = true;
        Rewind_obj.transform.GetChild(0).GetComponent<Image>().enabled = true;
    }


    /// <summary>
    /// Takes Euler angles in degrees; the resulting rotation is applied to controller and joystick
    /// input from then on.
    /// </summary>
    public void SetControllerOffset(Vector3 v)
    {
        controllerOffsetQ = Quaternion.Euler(v);
    }


    /// <summary>
    /// Chooses between tap-to-move and the on-screen joystick from the joystick preference (1 means
    /// joystick). A physical controller forces the on-screen joystick off. The method spawns or
    /// destroys the joystick canvas to match.
    /// </summary>
    public void Set_Joystick_OR_Tap()
    {
        if (PlayerPrefs.GetInt("joystick") == 1)
        {
            mouseMode = false;
            mobileJoystick = true;
        }
        else
        {
            mouseMode = true;
            mobileJoystick = false;
        }

        if (joystickConnected)
        {
            mobileJoystick = false;
        }


        // The tag check stops a second canvas from being spawned when the method runs again.
        if (mobileJoystick && GameObject.FindGameObjectsWithTag("MobileJoystick").Length == 0)
        {
            joystickCanvas = Resources.Load("MobileSingleStickControl") as GameObject;
            joystickCanvas = Instantiate(joystickCanvas);
            joystickCanvas.transform.parent = transform.parent;




            // Looked up by tag after instantiation, so the prefab must contain an object tagged
            // Joystick.
            joystick_comp = GameObject.FindGameObjectWithTag("Joystick").GetComponent<Joystick>();



            print("joystick canvas: " + joystickCanvas);
        }
        else if (!mobileJoystick)
        {
            // With the joystick off, any canvas still tagged MobileJoystick is destroyed.
            foreach (GameObject joystick in GameObject.FindGameObjectsWithTag("MobileJoystick"))
            {
                Destroy(joystick);
            }
        }
    }


    /// <summary>
    /// Converts the skill's rewind length into history slots. A 10-second rewind gives floor(10 /
    /// 0.01666667) = 599 slots, one fewer than 600, because the divisor is slightly above 1/60.
    /// </summary>
    public void ResetPastFrames()
    {
        pastFrames = Mathf.FloorToInt(skill_script.RewindLength() / .01666667f);

        playerPastPositions = new Vector3[pastFrames];
        playerPastRotations = new Vector3[pastFrames];

        // Every slot starts at the current pose, so a recall right after a reset shows no
        // movement.
        for (int i = 0; i < playerPastPositions.Length; i++)
        {
            playerPastPositions[i] = player.transform.position;
        }

        for (int i = 0; i < playerPastRotations.Length; i++)
        {
            playerPastRotations[i] = player.transform.rotation.eulerAngles;
        }

        // The enemy, drone, turret, wire, centrifuge, terminal and intro-timer histories are reset
        // in the same call.
        foreach (enemySc enemy_script in enemy_scripts)
        {
            enemy_script.ResetPastFrames();
        }

        foreach (drone_enemy drone_script in drone_scripts)
        {
            drone_script.ResetPastFrames();
        }

        foreach (turret_collision turret in turret_scripts)
        {
            turret.ResetPastFrames();
        }

        foreach (WIres_parent wires_parent in wires_parent_scripts)
        {
            wires_parent.ResetPastFrames();
        }

        if (centrifuge_script != null)
        {
            centrifuge_script.ResetPastFrames();
        }


        foreach (SecurityTerminal terminal in terminal_scripts)
        {
            terminal.ResetPastFrames();
        }

        if (introTimerScript != null)
        {
            introTimerScript.ResetPastFrames();
        }



    }

    /// <summary>
    /// Per-frame input, feedback and recall UI. Meter charging happens later in LateUpdate and is
    /// clamped here on the next frame.
    /// </summary>
    void Update()
    {
        recallChargeTime = skill_script.RewindChargeTime();


        // Touch state is rebuilt from scratch every frame by Monitor_Multitouch_Interaction.
        touchCount = 0;
        touchPoint = Vector2.zero;
        touching = false;




        // Skipped while paused or recalling, since both leave Time.timeScale at 0.
        if (Time.timeScale > 0f)
        {
            // Detection effects and slow motion are left alone during recall, when Recall holds
            // timeScale at 0.
            if (!recalling)
            {
                EnableDetectedImageEffects();
            }

            UIhovering = false;


            Monitor_Multitouch_Interaction();
        }




        // Keyboard and controller handling runs on desktop, or on mobile when a controller is
        // connected.
        if (joystickConnected || !Application.isMobilePlatform)
        {
            // Any arrow key, joystick button 7 or nonzero axis switches to direct control and
            // hides the tap marker.
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.JoystickButton7) || Mathf.Abs(Input.GetAxis("Horizontal")) > 0 || Mathf.Abs(Input.GetAxis("Vertical")) > 0)
            {
                mouseMode = false;
                targetGraphicObj.SetActive(false);
            }

            if (!mouseMode)
            {
                targetGraphicObj.SetActive(false);

                // A full stick (1, 0) becomes a vector of length 2 turned 45° about Y by the
                // default offset, so raycastPoint lies one unit from the player along it and
                // controllerMag is 2; a diagonal (1, 1) gives about 2.83. With no input the vector
                // is zero, raycastPoint equals the player's position and controllerMag is 0.
                Vector3 newControllerVec = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

                newControllerVec = controllerOffsetQ * newControllerVec * 2f;

                raycastPoint = player.transform.position + newControllerVec.normalized;

                player_script.controllerMag = newControllerVec.magnitude;
            }

            // Releasing the left mouse button in mouse mode arms the next click to move the
            // player.
            if (Input.GetMouseButtonUp(0) && Time.timeScale > 0f && mouseMode)
            {
                movePlayer = true;
            }



        }

        if (levelEnded)
        {
            Time.timeScale = 1f;
        }



        // The marker spins at -3 degrees per frame while the agent moves and slows by 30% of its
        // rate per frame otherwise.
        if (playerAgent.isActiveAndEnabled)
        {
            if (playerAgent.velocity.magnitude <= 0f)
            {
                targetGraphicSpinRate = Mathf.Lerp(targetGraphicSpinRate, 0f, .3f);
                targetGraphicImg.transform.Rotate(new Vector3(0, 0, targetGraphicSpinRate));
            }
            else
            {
                targetGraphicSpinRate = -3f;
                targetGraphicImg.transform.Rotate(new Vector3(0, 0, targetGraphicSpinRate));
            }
        }
        else
        {
            targetGraphicSpinRate = Mathf.Lerp(targetGraphicSpinRate, 0f, .3f);
            targetGraphicImg.transform.Rotate(new Vector3(0, 0, targetGraphicSpinRate));
        }



        // Shows where a full rewind would lead, using the history as it stands.
        if (showPastGhost)
        {
            Vector3 playerYoffset = new Vector3(0f, -.3f, 0f);

            rewind_ghost_obj.SetActive(true);
            rewind_ghost_obj_2.SetActive(true);

            // The two ghosts sit at the oldest (index 0) and newest (last index) samples,
            // flattened to height 0.2.
            Vector3 startPos = new Vector3(playerPastPositions[0].x, .2f, playerPastPositions[0].z);
            Vector3 endPos = new Vector3(playerPastPositions[playerPastPositions.Length - 1].x, .2f, playerPastPositions[playerPastPositions.Length - 1].z);

            rewind_ghost_obj.transform.position = startPos;
            rewind_ghost_obj_2.transform.position = endPos;

            pastLocLR.enabled = true;

            pastLocLR.startColor = Color.white;
            pastLocLR.endColor = Color.white;

            // Real time modulo 400 keeps the value small and still advances while timeScale is 0.
            dottedLineMaterial.SetFloat("_UnscaledTime", Time.realtimeSinceStartup % 400);

            for (int i = 0; i < numberOfGhostTrailDots; i++)
            {
                // Samples the history from newest to oldest. With 599 slots, dot 0 takes index 597
                // (599 clamped to Length-2), dot 1 takes floor(599 - 6.66) = 592, and dot 89 takes
                // floor(599 - 592.34) = 6.
                Vector3 dotPos = playerPastPositions[(int)Mathf.Clamp(playerPastPositions.Length - i * ((float)playerPastPositions.Length / (float)numberOfGhostTrailDots), 0, playerPastPositions.Length - 2)] + playerYoffset;

                dotPos = new Vector3(dotPos.x, .2f, dotPos.z);

                trailDotsArray[i].transform.position = dotPos;

                pastLocLR.SetPosition(i, dotPos);

            }


        }
        else
        {
            rewind_ghost_obj.SetActive(false);
            rewind_ghost_obj_2.SetActive(false);

            foreach (GameObject trailDot in trailDotsArray)
            {
                trailDot.SetActive(false);
            }


            pastLocLR.startColor = Color.clear;
            pastLocLR.endColor = Color.clear;

            pastLocLR.enabled = false;
        }

        // Outside recall, pitch eases 30% per frame toward timeScale, so audio slows with slow
        // motion; sources whose name contains "Boss" are left alone and destroyed sources are
        // skipped.
        if (!recalling)
        {
            foreach (AudioSource audiosource in audiosources)
            {
                if (audiosource != null)
                {
                    if (!audiosource.name.Contains("Boss"))
                    {
                        audiosource.pitch = Mathf.Lerp(audiosource.pitch, Time.timeScale, .3f);
                    }
                }
            }
        }

        // During recall, pitch eases toward recall_audio_speed instead.
        if (recalling)
        {
            foreach (AudioSource audiosource in audiosources)
            {
                if (audiosource != null)
                {
                    if (!audiosource.name.Contains("Boss"))
                    {
                        audiosource.pitch = Mathf.Lerp(audiosource.pitch, recall_audio_speed, .3f);
                    }
                }
            }

        }


        // The icon's fill shows the meter; the colour eases to white above the threshold and snaps
        // to red below it.
        if (!recalling)
        {
            if (recallMeter > recallMeterThreshold)
            {
                RewindButton_img_comp.color = Color.Lerp(RewindButton_img_comp.color, recallColor_ready, Time.deltaTime * 15f);


            }
            else
            {
                RewindButton_img_comp.color = recallColor_charging;
            }
            RewindButton_img_comp.fillAmount = recallMeter;
        }




        // During recall the icon shows full and white. The horizontal axes move the sliders by 0.5
        // per real second, so crossing the whole range takes two seconds of held input.
        if (recalling)
        {
            RewindButton_img_comp.color = Color.white;
            RewindButton_img_comp.fillAmount = 1;

            recallSlider.value += Input.GetAxisRaw("Horizontal") * Time.unscaledDeltaTime * .5f;
            recallSlider2.value += Input.GetAxisRaw("Horiz_2") * Time.unscaledDeltaTime * .5f;

            // Keeps the rewind button selected in the EventSystem for as long as the recall lasts.
            EventSystem.current.SetSelectedGameObject(RewindButton_Comp.gameObject, null);


        }
                

        

        // Eases the pop-up back to normal size in real time, so the ease continues while time is
        // frozen.
        recallMeterNum_rectTrans.localScale = Vector3.Lerp(recallMeterNum_rectTrans.localScale, Vector3.one, Time.unscaledDeltaTime * 1.5f);


        // Grows by 1/8 per scaled second, so the pop-up text fades from white to clear over eight
        // seconds.
        recallMeterNumColor_LerpVal += Time.deltaTime / 8f;

        recallMeterNum_text.color = Color.Lerp(Color.white, Color.clear, recallMeterNumColor_LerpVal);


        // Both rewind images ease from the pop-up's current scale toward 1, so they pulse along
        // with it.
        foreach (RectTransform rect in rewindButton_img_rects)
        {
            rect.localScale = Vector3.Lerp(recallMeterNum_rectTrans.localScale, Vector3.one, Time.unscaledDeltaTime * 2f);
        }


        // Holds the meter in [0, 1] after LateUpdate's charge and any hacked +0.5.
        recallMeter = Mathf.Clamp(recallMeter, 0f, 1f);



        // The Fire3 button works the same way as pressing the rewind button.
        if (Input.GetButtonDown("Fire3"))
        {
            Listen_RecallButton();
        }

    }


    /// <summary>
    /// Scans the active touches against the gameplay button rects. An active touch off the UI
    /// becomes touchPoint, and when several qualify the last one wins; a touch ending off the UI
    /// arms movePlayer.
    /// </summary>
    void Monitor_Multitouch_Interaction()
    {
        touchCount = 0;
        foreach (Touch touch in Input.touches)
        {
            if ((touch.phase == TouchPhase.Began) || (touch.phase == TouchPhase.Stationary) || (touch.phase == TouchPhase.Moved))
            {

                //First we check each finger against the UI
                for (int i = 0; i < gameplayButtons_rect_group.Length; i++)
                {

                    RectTransform button_rect = gameplayButtons_rect_group[i];

                    UIhovering = false;


                    if (RectTransformUtility.RectangleContainsScreenPoint(button_rect, touch.position))
                    {
                        UIhovering = true;

                        // Jumping i ahead by 10 stops the scan after a hit, as long as no more
                        // than ten rects follow, so the next iteration's reset does not clear
                        // UIhovering.
                        i += 10;
                    }
                }


                if (!UIhovering)
                {
                    touchPoint = touch.position;
                    touching = true;
                }
            }
            // Only a release that is off every button counts as a move command.
            if (touch.phase == TouchPhase.Ended)
            {
                endUIHovering = false;

                for (int i = 0; i < gameplayButtons_rect_group.Length; i++)
                {
                    RectTransform button_rect = gameplayButtons_rect_group[i];
                    if (RectTransformUtility.RectangleContainsScreenPoint(button_rect, touch.position))
                    {
                        endUIHovering = true;

                    }
                }
                if (!endUIHovering)
                {
                    movePlayer = true;
                }

            }


            // Counts every touch in Input.touches, in any phase.
            touchCount++;

        }






    }


    /// <summary>
    /// Drops any pending target and puts the marker 0.04 above the player's position.
    /// </summary>
    public void ResetPositionToCurrentPos()
    {
        raycastPoint = player.transform.position;
        targetGraphicObj.transform.position = new Vector3(raycastPoint.x, raycastPoint.y + .04f, raycastPoint.z);
    }

    /// <summary>
    /// A press starts a recall only when none is running, the meter is at least 0.95, the player is
    /// alive and not dancing. A press during a recall exits it, but only after 0.3 real seconds, so
    /// the press that opened it cannot also close it.
    /// </summary>
    public void Listen_RecallButton()
    {
        print("listening to recall button");
        if (!recalling)
        {
            if (recallMeter >= recallMeterThreshold)
            {
                if (player_script.alive && !robotDanceBool)
                {
                    recalling = true;
                    Time.timeScale = 0f;

                    StartCoroutine(Recall());
                }


            }
        }
        else
        {
            if (recallButtonTimer > 0.3f)
            {
                ExitRecall(true);
            }

        }
    }

    /// <summary>
    /// Flips between local and global scrubbing. Global restores the stored global value to the
    /// player slider and stops the camera following the player; local restores the local value and
    /// resumes following.
    /// </summary>
    public void ChangeRecallSetting()
    {
        recallSetting_global_bool = !recallSetting_global_bool;

        if (recallSetting_global_bool)
        {
            recallSlider.value = global_recallVal;

            camControl.Change_FollowPlayer(false);
        }
        else
        {
            recallSlider.value = local_recallVal;

            camControl.Change_FollowPlayer(true);
        }
    }




    /// <summary>
    /// Turns the frame's input into a target point and charges the recall meter.
    /// </summary>
    void LateUpdate()
    {
        if (touching && !mobileJoystick && !UIhovering)
        {
            // Depth is minus this object's z, so the tap is projected onto the z = 0 plane when
            // the camera looks along +z.
            touchPointToWorld = Camera.main.ScreenToWorldPoint(new Vector3(touchPoint.x, touchPoint.y, -transform.position.z));
            CalcRay(touchPoint, movePlayer);
        }


        if (mobileJoystick)
        {
            targetGraphicObj.SetActive(false);


            // The joystick's x is negated before the controller offset is applied; the raw
            // output's length becomes controllerMag, and raycastPoint sits one unit ahead of the
            // player.
            Vector3 joys3D = new Vector3(-joystick_comp.controllerOutput.x, 0, joystick_comp.controllerOutput.y);

            joys3D = controllerOffsetQ * joys3D;

            float mag = Vector3.Magnitude(joystick_comp.controllerOutput);

            player_script.controllerMag = mag;

            raycastPoint = player.transform.position + joys3D.normalized;
        }
        else
        {
            // Tap mode shows the marker and uses a fixed controllerMag of 1.
            targetGraphicObj.SetActive(true);
            player_script.controllerMag = 1f;
        }



        // Charges only while time runs and the player lives. With a 6-second charge time at
        // timeScale 1 the meter fills from 0 in 6 s; while detected, an extra 2/6 per real second
        // raises the rate to 0.5 per second, a fill in 2 s.
        if (Time.timeScale > 0)
        {
            if (player_script.alive)
            {
                recallMeter += Time.deltaTime / recallChargeTime;

                if (player_script.detected)
                {
                    Debug.Log("detected");
                    recallMeter += Time.unscaledDeltaTime / recallChargeTime * 2;
                }
            }
        }

    }


    /// <summary>
    /// Records one history sample per physics tick, and stops while recalling so the frozen history
    /// can be scrubbed.
    /// </summary>
    void FixedUpdate()
    {


        if (!recalling)
        {
            // The newest pose is written to the last slot, then each slot takes its right-hand
            // neighbour. For [a, b, c] and new pose d, the array ends as [b, d, d], with the
            // oldest sample dropped.
            playerPastPositions[playerPastPositions.Length - 1] = player.transform.position;
            playerPastRotations[playerPastRotations.Length - 1] = player.transform.eulerAngles;

            for (int i = 0; i < playerPastPositions.Length - 1; i++)
            {
                playerPastPositions[i] = playerPastPositions[i + 1];
                playerPastRotations[i] = playerPastRotations[i + 1];
            }
        }

    }

    bool rewind_tutorial_value_changing;

    /// <summary>
    /// Fills the position history with a straight line from playerDestVal at index 0 (oldest)
    /// toward playerStartVal. The fraction i / Length never reaches 1, so with 599 slots the newest
    /// slot sits at 598/599 of the way.
    /// </summary>
    public void Change_RewindValues(Vector3 playerStartVal, Vector3 playerDestVal)
    {
        rewind_tutorial_value_changing = true;

        for (int i = 0; i < playerPastPositions.Length; i++)
        {
            float lerpVal = (float)i / (float)playerPastPositions.Length;
            playerPastPositions[i] = Vector3.Lerp(playerDestVal, playerStartVal, lerpVal);
        }


    }

    public void Stop_rewindTutorial()
    {
        rewind_tutorial_value_changing = false;
    }



    /// <summary>
    /// Puts the level back to its starting state: time, recall, enemies, drones, turrets, the
    /// dummy, monoliths, meters, player, audio and boss, then resizes the histories last so they
    /// fill from wherever the player stands after these resets.
    /// </summary>
    public void RestartLevel()
    {
        camControl.playerAlive = true;

        ResetEvasionCount();

        glitchEffect_comp.enabled = false;

        // Scene activators are found again here before being relocked.
        scene_scripts = FindObjectsOfType<Scene_activateObj>();
        foreach (Scene_activateObj scene in scene_scripts)
        {
            scene.ReLock();
        }

        Time.timeScale = 1f;
        recalling = false;

        // Enemies, drones and turrets are found by tag here rather than through the cached arrays.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<enemySc>().Reset();
        }


        foreach (GameObject drone in GameObject.FindGameObjectsWithTag("Drone"))
        {
            drone.GetComponent<drone_enemy>().Reset();
        }

        foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret"))
        {
            turret.GetComponent<turret_collision>().Reset();
        }

        dummyPlayer_script dummy_script = GameObject.FindGameObjectWithTag("dummyPlayer").GetComponent<dummyPlayer_script>();

        dummy_script.ResetPosition();

        foreach (HackableMonolith monolith in monolith_scripts)
        {
            monolith.DeathReset();
        }




        slowmo_timer = 1f;
        recallMeter = 1f;

        // Returns to local mode if global mode was active.
        if (recallSetting_global_bool)
        {
            ChangeRecallSetting();
        }

        levelEnded = false;
        player_script.Reset();
        audio_script.Reset();

        IgnoreClick();

        if (boss_script != null)
        {
            boss_script.ResetBoss();
        }



        //---------




        ResetPastFrames();
    }

    /// <summary>
    /// A smaller reset covering time, enemies, meters, player and audio, finished after one frame.
    /// </summary>
    IEnumerator RestartLevel_Coroutine()
    {
        Time.timeScale = 1f;

        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<enemySc>().Reset();
        }


        slowmo_timer = 1f;
        recallMeter = 1f;


        levelEnded = false;
        player_script.Reset();
        audio_script.Reset();

        IgnoreClick();

        yield return null;

    }

    /// <summary>
    /// Moves the stored load point one step and reloads the combined scene. Time.timeScale is
    /// global, so it is set to 1 before loading.
    /// </summary>
    public void NextLevel()
    {
        PlayerPrefs.SetInt("combinedLoadPoint", PlayerPrefs.GetInt("combinedLoadPoint") + 1);

        Time.timeScale = 1f;
        SceneManager.LoadScene("CombineTest");
    }

    public void PrevLevel()
    {
        PlayerPrefs.SetInt("combinedLoadPoint", PlayerPrefs.GetInt("combinedLoadPoint") - 1);

        Time.timeScale = 1f;
        SceneManager.LoadScene("CombineTest");
    }

    /// <summary>
    /// Casts from a screen point against layer 8 only, up to 1000 units.
    /// </summary>
    void CalcRay(Vector3 mousePos, bool movePlayer)
    {
        if (!levelEnded)
        {

            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            RaycastHit hit; hit = new RaycastHit();


            if (Physics.Raycast(ray, out hit, 1000f, layerMask))
            {
                // Hits tagged UnwalkablePlane are ignored, so the current target stays.
                if (hit.collider.gameObject.tag != "UnwalkablePlane")
                {
                    Vector3 normalVec = hit.collider.gameObject.transform.eulerAngles;


                    if (movePlayer)
                    {
                        raycastPoint = hit.point;
                    }
                    else
                    {
                        dummyPoint = hit.point;
                    }

                    // The marker is placed 0.04 above raycastPoint even when the hit only went to
                    // dummyPoint, and it takes the hit object's Euler angles plus
                    // targetGraphicOffset.
                    targetGraphicObj.transform.position = new Vector3(raycastPoint.x, raycastPoint.y + .04f, raycastPoint.z);
                    targetGraphicObj.transform.eulerAngles = normalVec + targetGraphicOffset;
                }
            }
            else if (!movePlayer)
            {
                movePlayer = true;
            }
        }
    }



    public void ResetEvasionCount()
    {
        evasionCount = 0;
    }



    /// <summary>
    /// Slowing eases timeScale 20% per frame toward the skill's ReflexAmount: from 1 with an amount
    /// of 0.3 it goes to 0.86, then 0.748. Releasing snaps it to 1. Both paths set slowmo_timer to
    /// 20, which the caller then clamps to 1.
    /// </summary>
    void ManipulateTime(bool slower)
    {

        if (slower)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, skill_script.ReflexAmount(), 0.2f);
            slowmo_timer = 20f;
            evasionTimer += Time.unscaledDeltaTime;
            // Counts at most one evasion per unbroken slowdown, once the summed slowdown time
            // passes 2 s; the timer is zeroed only when a count is made.
            if (!evasionCount_counted && evasionTimer > 2)
            {
                evasionCount++;

                evasionCount_counted = true;

                evasionTimer = 0;
            }
        }
        else
        {
            Time.timeScale = 1;
            slowmo_timer = 20f;
            evasionCount_counted = false;


        }
    }


    /// <summary>
    /// Shows or hides the on-screen joystick by toggling its Images rather than its GameObjects,
    /// then recentres the stick.
    /// </summary>
    public void SetActiveMobileJoystick(bool command_arg)
    {
        if (joystickCanvas != null && mobileJoystick)
        {
            Image[] joystick_images = joystickCanvas.GetComponentsInChildren<Image>();

            foreach (Image i in joystick_images)
            {
                i.enabled = command_arg;
            }

            GameObject.FindGameObjectWithTag("Joystick").GetComponent<Joystick>().ResetPos();
        }
    }
    /// <summary>
    /// Set from the slowmo preference in Start.
    /// </summary>
    public bool autoSlowMo = true;
    /// <summary>
    /// Clamped to [0, 1] and shown as the slow-motion timer image's fill.
    /// </summary>
    public float slowmo_timer = 1f;




    /// <summary>
    /// Runs the recall until recalling turns false. It freezes time, hides the joystick, disables
    /// the player's collider, mover and nav agent so the player can be placed at past poses, and
    /// then follows the two sliders in real time.
    /// </summary>
    IEnumerator Recall()
    {
        Local_Global_string_localize();

        if (doorScript_component != null)
        {
            doorScript_component.noRewind = false;
        }

        ambience_script.StopAmbience();



        if (player_script.alive && !(robotDanceBool))
        {
            RewindButton_img_comp.color = Color.white;
            RewindButton_img_comp.fillAmount = 1;
            RewindButton_img_comp.sprite = play_sprite;
            rewindButton_backgroundImg_comp.sprite = play_sprite;
            recallMeter = 0f;
            SetActiveMobileJoystick(false);

            recallSlider.gameObject.SetActive(true);
            recallSlider2.gameObject.SetActive(true);

            recallSlider.value = 1;
            recallSlider2.value = 1;
            local_recallVal = 1;
            global_recallVal = 1;


            recalling = true;
            Time.timeScale = 0f;

            showPastGhost = true;


            player_col.enabled = false;
            player_script.enabled = false;
            playerAgent.enabled = false;



            superHotEngaged = true;

            // Float copy of the history length for the index lerps.
            float pastFramesFloat = pastFrames;

            if (!lowPowerMode)
            {
                lensAberr.enabled = true;
                lensAberr.chromaticAberration.amount = -50;

                UnityStandardAssets.ImageEffects.NoiseAndScratches nas = GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
                nas.enabled = true;
            }


            // Enemies start at their newest slot (pastFrames - 1), which matches the sliders'
            // starting value of 1.
            foreach (enemySc enemy_script in enemy_scripts)
            {
                if (enemy_script != null)
                {
                    enemy_script.InitiateRecall(GetPastFrames() - 1);
                }
            }


            // Slider value to slot: with 599 slots, 1 gives floor(598) = 598 (the present), 0.5
            // gives 299 and 0 gives 0.
            int arrayIndex = Mathf.FloorToInt(Mathf.Lerp(0, pastFramesFloat - 1, recallSlider.value));
            int globalArrayIndex = Mathf.FloorToInt(Mathf.Lerp(0, pastFramesFloat - 1, recallSlider2.value));


            int prevArrayIndex = arrayIndex;
            int prevGlobalArrayIndex = globalArrayIndex;

            while (recalling)
            {
                arrayIndex = Mathf.FloorToInt(Mathf.Lerp(0, pastFramesFloat - 1, recallSlider.value));
                globalArrayIndex = Mathf.FloorToInt(Mathf.Lerp(0, pastFramesFloat - 1, recallSlider2.value));

                // World objects are moved only when the world slider lands on a new slot.
                if (prevGlobalArrayIndex != globalArrayIndex)
                {
                    foreach (enemySc enemy_script in enemy_scripts)
                    {
                        if (enemy_script != null)
                        {
                            enemy_script.InitiateRecall(globalArrayIndex);
                        }
                    }

                    foreach (drone_enemy drone_script in drone_scripts)
                    {
                        if (drone_script != null)
                        {
                            drone_script.InitiateRecall(globalArrayIndex);
                        }
                    }

                    foreach (turret_collision turret in turret_scripts)
                    {
                        if (turret != null)
                        {
                            turret.InitiateRecall(globalArrayIndex);
                        }
                    }

                    foreach (WIres_parent wires_parent_script in wires_parent_scripts)
                    {
                        if (wires_parent_script != null)
                        {
                            wires_parent_script.InitiateRecall(globalArrayIndex);
                        }
                    }

                    if (centrifuge_script != null)
                    {
                        centrifuge_script.InitiateRecall(globalArrayIndex);
                    }

                    foreach (SecurityTerminal terminal in terminal_scripts)
                    {
                        if (terminal != null)
                        {
                            terminal.InitiateRecall(globalArrayIndex);
                        }
                    }

                    if (boss_script != null)
                    {
                        boss_script.InitiateRecall(globalArrayIndex);
                    }

                    foreach (HackableMonolith monolith in monolith_scripts)
                    {
                        if (monolith != null)
                        {
                            monolith.InitiateRecall(globalArrayIndex);
                        }
                    }

                    // Scene activators are locked on every change of the world slider rather than
                    // being given an index.
                    foreach (Scene_activateObj scene in scene_scripts)
                    {
                        if (scene != null)
                        {
                            scene.Lock_LevelEnd();
                        }
                    }

                    foreach (Reflector ref_script in reflector_scripts)
                    {
                        if (ref_script != null)
                        {
                            ref_script.InitiateRecall(globalArrayIndex);
                        }
                    }

                    if (circling_marutas_script != null)
                    {
                        circling_marutas_script.InitiateRecall(globalArrayIndex);
                    }

                }

                // The player slider moves only the player's pose and the intro timer.
                if (arrayIndex != prevArrayIndex)
                {


                    player.transform.position = playerPastPositions[arrayIndex];
                    player.transform.eulerAngles = playerPastRotations[arrayIndex];

                    local_recallVal = recallSlider.value;

                    if (introTimerScript != null)
                    {
                        introTimerScript.InitiateRecall(arrayIndex);
                    }

                }



                // Stored so the next pass can detect a change.
                prevArrayIndex = arrayIndex;
                prevGlobalArrayIndex = globalArrayIndex;



                recallButtonTimer += Time.unscaledDeltaTime;

                // Waits in real time, because scaled waits would not advance at timeScale 0.
                yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
            }
        }
        yield return null;
    }


    /// <summary>
    /// Ends a recall and hands control back: effects off, player physics and agent on, time at 1,
    /// sliders hidden and reset, and the recorded objects told to leave recall. Pass true when
    /// exiting through the recall button.
    /// </summary>
    public void ExitRecall(bool recallButton_exit)
    {
        print("exiting recall");

        recalling = false;

        ambience_script.StartAmbience();



        RewindButton_img_comp.sprite = rewind_sprite;
        rewindButton_backgroundImg_comp.sprite = rewind_sprite;


        SetActiveMobileJoystick(true);

        lensAberr.enabled = false;

        UnityStandardAssets.ImageEffects.NoiseAndScratches nas = GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
        nas.enabled = false;

        player_col.enabled = true;
        player_script.enabled = true;
        playerAgent.enabled = true;

        // The agent's destination is set to its own position so it does not resume an older path.
        raycastPoint = player.transform.position;
        player_script.controllerMag = 0;
        playerAgent.destination = playerAgent.transform.position;
        player_script.PlayIdleAnim();

        superHotEngaged = false;

        showPastGhost = false;

        Time.timeScale = 1f;
        raycastPoint = player.transform.position;


        recallSlider.gameObject.SetActive(false);
        recallSlider2.gameObject.SetActive(false);
        // Leaving through the button with both sliders still at 1 (nothing rewound) refunds a full
        // meter, and any scrubbing empties it. Other callers leave the meter at the 0 that Recall
        // set.
        if (recallButton_exit)
        {
            if (recallSlider.value == 1 && recallSlider2.value == 1)
            {
                recallMeter = 1;

            }
            else
            {
                recallMeter = 0;
            }

        }
        recallSlider.value = 1;
        recallSlider2.value = 1;

        camControl.Change_FollowPlayer(true);

        foreach (enemySc enemy_script in enemy_scripts)
        {
            enemy_script.ExitRecall();
        }


        foreach (drone_enemy drone_script in drone_scripts)
        {
            drone_script.ExitRecall();
        }

        foreach (turret_collision turret in turret_scripts)
        {
            turret.ExitRecall();
        }

        foreach (WIres_parent wires_parent_script in wires_parent_scripts)
        {
            wires_parent_script.ExitRecall();
        }

        if (centrifuge_script != null)
        {
            centrifuge_script.ExitRecall();
        }

        if (boss_script != null)
        {
            boss_script.ExitRecall();
        }

        foreach (HackableMonolith monolith in monolith_scripts)
        {
            monolith.ExitRecall();
        }

        foreach (SecurityTerminal terminal in terminal_scripts)
        {
            terminal.ExitRecall();
        }

        if (introTimerScript != null)
        {
            introTimerScript.ExitRecall();
        }

        if (circling_marutas_script != null)
        {
            circling_marutas_script.ExitRecall();
        }

        foreach (Reflector ref_script in reflector_scripts)
        {
            if (ref_script != null)
            {
                ref_script.ExitRecall();
            }
        }

        // Also restores pitch to 1 on sources whose name contains "Boss".
        Reset_AudioSpeed();

        recallButtonTimer = 0;
    }



    /// <summary>
    /// Adds half a charge, pops the pop-up to 1.2 scale with "+ 1/2" in white, and restarts its
    /// eight-second fade; Update clamps the meter on the next frame.
    /// </summary>
    public void RechargeRecallMeter_Hacked()
    {
        Debug.Log("recall hacked");
        recallMeterNum_rectTrans.localScale = Vector3.one * 1.2f;

        recallMeter += chargeAmount;

        recallMeterNum_text.text = "+ 1/2";
        recallMeterNum_text.color = Color.white;

        recallMeterNumColor_LerpVal = 0f;


    }

    /// <summary>
    /// Cancels a pending tap by moving both the marker and the target onto the player.
    /// </summary>
    public void IgnoreClick()
    {
        targetGraphicObj.transform.position = player.transform.position;
        raycastPoint = player.transform.position;
    }


    void CheckAchievementAbilities()
    {

        RecheckGameplayButton();
    }

    /// <summary>
    /// With four objects tagged Button, the array gets five slots: 0 to 3 hold the buttons in the
    /// order the tag search returns them, and 4 holds the hack button. The search is repeated for
    /// each index, so its order must not change between calls.
    /// </summary>
    public void RecheckGameplayButton()
    {
        gameplayButtons = GameObject.FindGameObjectsWithTag("Button");
        gameplayButtons = new GameObject[GameObject.FindGameObjectsWithTag("Button").Length + 1];
        for (int i = 0; i < gameplayButtons.Length; i++)
        {
            if (i < gameplayButtons.Length - 1)
            {
                gameplayButtons[i] = GameObject.FindGameObjectsWithTag("Button")[i];
            }
            else
            {
                gameplayButtons[i] = GameObject.FindGameObjectWithTag("hackButton");
            }
        }

        gameplayButtons_rect_group = new RectTransform[gameplayButtons.Length];

        for (int i = 0; i < gameplayButtons.Length; i++)
        {
            gameplayButtons_rect_group[i] = gameplayButtons[i].GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Runs each unpaused, non-recall frame. Detection resets lensAberrTimer, and the time since
    /// the last detection then decides whether lens aberration shows (under 3 s) and whether time
    /// slows (under 0.4 s).
    /// </summary>
    void EnableDetectedImageEffects()
    {
        ButtonPrint();


        if (player_script.detected)
        {
            lensAberr.chromaticAberration.amount = -50f;
            lensAberrTimer = 0f;

            if (doorScript_component != null && player_script.alive)
            {
                doorScript_component.undetected = false;
            }
        }
        else
        {
            // Recovers 30 units per scaled second, so from -50 it reaches the 0 clamp after about
            // 1.67 s at normal speed.
            lensAberr.chromaticAberration.amount += (Time.deltaTime) * 30f;

            lensAberrTimer += Time.unscaledDeltaTime;
        }

        if (lensAberrTimer < lensAberrTimerThresh)
        {
            if (!lowPowerMode)
            {
                lensAberr.enabled = true;
            }
        }
        else
        {
            lensAberr.enabled = false;
        }

        // Slow motion needs a recent detection, auto slow motion on, no dream mode, a positive
        // slowmo_timer and a live player; every other case runs ManipulateTime(false).
        if (lensAberrTimer < slowmoTimerThresh)
        {
            inputScript_detected = true;

            if (autoSlowMo && !dreamMode)
            {
                if (slowmo_timer > 0 && player_script.alive)
                {
                    ManipulateTime(true);
                }
                else
                {
                    ManipulateTime(false);
                }
            }
            else
            {
                ManipulateTime(false);
            }
        }
        else
        {
            inputScript_detected = false;
            ManipulateTime(false);
        }

        // The image's alpha is (1 - timer) * 10: a timer of 0.95 gives 0.5, and a full timer hides
        // it.
        slowmo_timer = Mathf.Clamp(slowmo_timer, 0f, 1f);
        slowmo_timer_img_comp.fillAmount = slowmo_timer;
        slowmo_timer_img_comp.color = new Color(1, 1, 1, (1f - slowmo_timer) * 10f);



        lensAberr.chromaticAberration.amount = Mathf.Clamp(lensAberr.chromaticAberration.amount, -50f, 0f);
    }






    //--------------------------------------------------// DEATH GLITCH

    public void DeathGlitch()
    {

    }

    /// <summary>
    /// Starts a glitch that ramps over glitchTimer seconds of scaled time.
    /// </summary>
    public void StartGlitch_Coroutine(float glitchTimer)
    {
        StartCoroutine(Glitch_Coroutine(glitchTimer));
    }

    /// <summary>
    /// Intensity grows by one per scaled second until it reaches glitchTimer. The camera clears
    /// only depth during the glitch and returns to a solid colour clear afterwards.
    /// </summary>
    IEnumerator Glitch_Coroutine(float glitchTimer)
    {
        float intensity = 0;

        glitchEffect_comp.enabled = true;

        cam.clearFlags = CameraClearFlags.Depth;

        while (intensity < (glitchTimer))
        {
            glitchEffect_comp.intensity = intensity;

            intensity += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        glitchEffect_comp.enabled = false;
        cam.clearFlags = CameraClearFlags.SolidColor;
    }
    //--------------------------------------------------//

    void ButtonPrint()
    {
        // Writes the held key's name to the on-device console. Later checks overwrite earlier
        // ones, so when several keys are held the text shows the last match in this list.
        if (Input.GetKey(KeyCode.JoystickButton0))
        {
            onDeviceConsole_textComp.text = "0";
        }

        if (Input.GetKey(KeyCode.JoystickButton1))
        {
            onDeviceConsole_textComp.text = "1";
        }

        if (Input.GetKey(KeyCode.JoystickButton2))
        {
            onDeviceConsole_textComp.text = "2";
        }

        if (Input.GetKey(KeyCode.JoystickButton3))
        {
            onDeviceConsole_textComp.text = "3";
        }

        if (Input.GetKey(KeyCode.JoystickButton4))
        {
            onDeviceConsole_textComp.text = "4";
        }

        if (Input.GetKey(KeyCode.JoystickButton5))
        {
            onDeviceConsole_textComp.text = "5";
        }

        if (Input.GetKey(KeyCode.JoystickButton6))
        {
            onDeviceConsole_textComp.text = "6";
        }

        if (Input.GetKey(KeyCode.JoystickButton7))
        {
            onDeviceConsole_textComp.text = "7";
        }

        if (Input.GetKey(KeyCode.JoystickButton8))
        {
            onDeviceConsole_textComp.text = "8";
        }

        if (Input.GetKey(KeyCode.JoystickButton9))
        {
            onDeviceConsole_textComp.text = "9";
        }

        if (Input.GetKey(KeyCode.JoystickButton10))
        {
            onDeviceConsole_textComp.text = "10";
        }

        if (Input.GetKey(KeyCode.JoystickButton11))
        {
            onDeviceConsole_textComp.text = "11";
        }

        if (Input.GetKey(KeyCode.JoystickButton12))
        {
            onDeviceConsole_textComp.text = "12";
        }

        if (Input.GetKey(KeyCode.JoystickButton13))
        {
            onDeviceConsole_textComp.text = "13";
        }

        if (Input.GetKey(KeyCode.JoystickButton14))
        {
            onDeviceConsole_textComp.text = "14";
        }

        if (Input.GetKey(KeyCode.JoystickButton15))
        {
            onDeviceConsole_textComp.text = "15";
        }

        if (Input.GetKey(KeyCode.JoystickButton16))
        {
            onDeviceConsole_textComp.text = "16";
        }

        if (Input.GetKey(KeyCode.JoystickButton17))
        {
            onDeviceConsole_textComp.text = "17";
        }

        if (Input.GetKey(KeyCode.JoystickButton18))
        {
            onDeviceConsole_textComp.text = "18";
        }

        if (Input.GetKey(KeyCode.JoystickButton19))
        {
            onDeviceConsole_textComp.text = "19";
        }

        if (Input.GetKey(KeyCode.Menu))
        {
            onDeviceConsole_textComp.text = "menu";
        }

        if (Input.GetKey(KeyCode.Backspace))
        {
            onDeviceConsole_textComp.text = "backspace";
        }
    }

    /// <summary>
    /// Collects the scene's AudioSources again, for example after new ones appear; the pitch loops
    /// skip entries that have since been destroyed.
    /// </summary>
    public void SetAudioSources()
    {
        audiosources =
        FindObjectsOfType(typeof(AudioSource)) as AudioSource[];


        print("updating audiosources");
    }

    /// <summary>
    /// Sets pitch 1 on every cached source, including those named Boss.
    /// </summary>
    public void Reset_AudioSpeed()
    {
        foreach (AudioSource audiosource in audiosources)
        {
            if (audiosource != null)
            {
                audiosource.pitch = 1;
            }
        }
    }


    /// <summary>
    /// Rebuilds the object lists as Awake does and resets each object's history straight away.
    /// Monoliths, the boss and the scene activators get no history reset here.
    /// </summary>
    public void UpdateObjectArrays()
    {
        enemy_scripts = new enemySc[GameObject.FindGameObjectsWithTag("Enemy").Length];
        int index = 0;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy_scripts[index] = enemy.GetComponent<enemySc>();
            enemy_scripts[index].ResetPastFrames();
            index++;
        }


        drone_scripts = new drone_enemy[GameObject.FindGameObjectsWithTag("Drone").Length];
        index = 0;
        foreach (GameObject drone in GameObject.FindGameObjectsWithTag("Drone"))
        {
            drone_scripts[index] = drone.GetComponent<drone_enemy>();
            drone_scripts[index].ResetPastFrames();
            index++;
        }


        terminal_scripts = new SecurityTerminal[GameObject.FindGameObjectsWithTag("Collectible").Length];
        index = 0;
        foreach (GameObject terminal in GameObject.FindGameObjectsWithTag("Collectible"))
        {
            terminal_scripts[index] = terminal.GetComponent<SecurityTerminal>();
            terminal_scripts[index].ResetPastFrames();
            index++;
        }


        turret_scripts = new turret_collision[GameObject.FindGameObjectsWithTag("Turret").Length];
        index = 0;
        foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret"))
        {
            turret_scripts[index] = turret.GetComponent<turret_collision>();
            turret_scripts[index].ResetPastFrames();
            index++;
        }



        GameObject[] wires_parent_objs = GameObject.FindGameObjectsWithTag("Wires_parent");
        wires_parent_scripts = new WIres_parent[wires_parent_objs.Length];

        for (int i = 0; i < wires_parent_objs.Length; i++)
        {
            wires_parent_scripts[i] = wires_parent_objs[i].GetComponent<WIres_parent>();
            wires_parent_scripts[i].ResetPastFrames();
        }

        GameObject centrifuge_obj = GameObject.FindGameObjectWithTag("Centrifuge");

        if (centrifuge_obj != null)
        {
            centrifuge_script = centrifuge_obj.GetComponent<Centrifuge_script>();
            centrifuge_script.ResetPastFrames();
        }


        scene_scripts = FindObjectsOfType<Scene_activateObj>();

        reflector_scripts = FindObjectsOfType<Reflector>();
        foreach (Reflector ref_script in reflector_scripts)
        {
            ref_script.ResetPastFrames();
        }

    }

    /// <summary>
    /// Empties the meter; Update then paints the icon in the charging colour.
    /// </summary>
    public void Zero_RecallMeter()
    {
        recallMeter = 0f;
    }

    /// <summary>
    /// Fills the meter, which meets the threshold at once.
    /// </summary>
    public void Full_RecallMeter()
    {
        recallMeter = 1f;
    }


    public void Bloom_Opt_OnOff(bool onOff)
    {
        bloom_opt.enabled = onOff;
    }




    

    /// <summary>
    /// Fetches the label texts as UI entries 73 and 74 in the stored language and bolds one line in
    /// each label.
    /// </summary>
    public void Local_Global_string_localize()
    {
        print("localizing");

        string local = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 73, PlayerPrefs.GetString("language"));
        string global = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 74, PlayerPrefs.GetString("language"));

        localGlobal_localBolded = "<b>" + local + "</b>\n" + global;
        localGlobal_globalBolded = local + "\n<b>" + global + "</b>";
    }

    /// <summary>
    /// Sets pitch at once, without easing, on every cached source except those named Boss.
    /// </summary>
    public void SetAudioPitch(float pitch)
    {
        foreach (AudioSource audiosource in audiosources)
        {
            if (audiosource != null)
            {
                if (!audiosource.name.Contains("Boss"))
                {
                    audiosource.pitch = pitch;
                }
            }
        }
    }

    public CubeMover Return_PlayerScript()
    {
        return player_script;

    }

    /// <summary>
    /// Both the target point and the agent's destination become the player's own position, so any
    /// pending movement stops.
    /// </summary>
    public void ResetAgent()
    {
        raycastPoint = player.transform.position;
        playerAgent.destination = player.transform.position;
    }

    /// <summary>
    /// Turns the player's nav agent on or off.
    /// </summary>
    public void SetAgentState(bool state_arg)
    {
        playerAgent.enabled = state_arg;
    }
}
