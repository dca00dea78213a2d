/*
 * Records the player's checkpoint progress as the player enters, stays in or leaves this trigger.
 * On entry it saves this checkpoint's load number as combinedLoadPoint and raises loadPoint_high
 * if needed. It can also fade the background music and hide buttons, may ask SceneParent once to
 * activate scene objects, and refreshes the tutorial through the parent loader. On exit it saves
 * the number again, refreshes the player's enemy list, and moves the camera into or out of boss
 * mode according to bossLevelStart. The load number is set by the parent Checkpoint_Loader_system
 * in its Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Checkpoint_script : MonoBehaviour {

    private Checkpoint_Loader_system check_point_loader_system_script;
    private CubeMover player_script;
    private UI_script ui_script_instance;

    [SerializeField]
    private int loadNumber;

    public GlassCube_parent glass_cube_parent_script;

    private LightShow light_script;
    bool colourChanged;

    public bool disableButtons_bool;
    public GameObject[] disableButtons_obj;
    Input_script cam_input_script;
    CameraControl cam_control_script;

    SceneParent sceneParent_script;
    public bool bossLevelStart;

    /// <summary>
    /// Counts frames up to 100; scene activation needs more than 50, so an entry right after
    /// loading does not request it.
    /// </summary>
    int frameCounter;
    /// <summary>
    /// Set once the activation request is sent, so each checkpoint sends at most one.
    /// </summary>
    [SerializeField]
    bool sceneLoad_command_sent;

	// Use this for initialization
	void Awake ()
    {
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
    }

    void Start () {
        check_point_loader_system_script = transform.parent.gameObject.GetComponent<Checkpoint_Loader_system>();
        ui_script_instance = GameObject.FindGameObjectWithTag("UI").GetComponent<UI_script>();

        light_script = GameObject.FindGameObjectWithTag("DirectionalLight").GetComponent<LightShow>();

        GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
        cam_input_script = g.GetComponent<Input_script>();
        cam_control_script = g.GetComponent<CameraControl>();

        if (GameObject.FindGameObjectWithTag("SceneParent") != null)
        {
            sceneParent_script = GameObject.FindGameObjectWithTag("SceneParent").GetComponent<SceneParent>();
        }
	}

    public void setLoadNumber (int loadNum_arg)
    {
        loadNumber = loadNum_arg;
    }

    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (!colourChanged)
            {
                colourChanged = true;
            }

            // With this flag set, entering sets the input script's robotDanceBool, starts the
            // music fade and hides the listed objects.
            if (disableButtons_bool)
            {
                cam_input_script.robotDanceBool = true;
                StartCoroutine(TurnDownBGM());

                foreach (GameObject g in disableButtons_obj)
                {
                    g.SetActive(false);
                }
            }

            check_point_loader_system_script.checkPointLocation = transform.position;
            PlayerPrefs.SetInt("combinedLoadPoint", loadNumber);
            // The comparison reads the value just saved, so loadPoint_high ends up as the larger
            // of its old value and loadNumber; a missing key reads as 0.
            if (PlayerPrefs.GetInt("loadPoint_high") < PlayerPrefs.GetInt("combinedLoadPoint"))
            {
                PlayerPrefs.SetInt("loadPoint_high", loadNumber);
            }

            if (sceneParent_script != null && !bossLevelStart && frameCounter > 50 && !sceneLoad_command_sent)
            {
                sceneLoad_command_sent = true;
                sceneParent_script.ActivateSceneObj();
            }

            ui_script_instance.ChangeDotIndicator(0, 0);

            // Check_Tutorial reads combinedLoadPoint, so it must run after the save above.
            check_point_loader_system_script.Check_Tutorial();
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // While the player stays inside, the stored position keeps being refreshed.
            check_point_loader_system_script.checkPointLocation = transform.position;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            check_point_loader_system_script.checkPointLocation = transform.position;
            PlayerPrefs.SetInt("combinedLoadPoint", loadNumber);

            player_script.UpdateEnemiesList();

            // On exit, bossLevelStart decides whether the camera enters boss mode with the music
            // fade or leaves boss mode.
            if (bossLevelStart) { Start_BossLevel(); }
            else { Cancel_BossLevel(); }
        }
    }

    void Update ()
    {
        if (frameCounter < 100) { frameCounter++; }
    }

    void Start_BossLevel ()
    {
        cam_control_script.set_bossLevel();
        StartCoroutine(TurnDownBGM());
    }

    void Cancel_BossLevel ()
    {
        cam_control_script.Cancel_bossLevel();
    }

    /// <summary>
    /// Uses real-time waits, so the fade runs even when time scale is 0. Volume drops 1/180 every
    /// sixtieth of a second, so a source at 1 goes silent in about 3 seconds and is then disabled.
    /// If no object is tagged BGM, nothing happens.
    /// </summary>
    IEnumerator TurnDownBGM ()
    {
        AudioSource BGM_asource = null;
        if (GameObject.FindGameObjectWithTag("BGM") != null)
        { BGM_asource = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>(); }
        yield return new WaitForSecondsRealtime(1f / 60f);
        if (BGM_asource != null)
        {
            while (BGM_asource.volume > 0f)
            {
                BGM_asource.volume -= 1f / 180f;
                yield return new WaitForSecondsRealtime(1f / 60f);
            }
            BGM_asource.enabled = false;
        }
    }
}
