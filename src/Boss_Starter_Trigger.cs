/*
 * Runs a one-time boss intro when the player first collides with this object. Start parks the boss
 * at a hidden position, switches off its navigation and the monolith scripts, and records the
 * boundary line widths. The collision starts the BossEventStart coroutine. It freezes player
 * input, drops a falling object, sets the light's robotDance flag, makes a render-texture material
 * the camera's sky, and lifts the boss while lowering the monoliths. Once that flag is on, Update
 * animates the light and the sky material every frame. The coroutine ends by handing control back
 * to the camera, player, boss and monoliths and turning this collider off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;

public class Boss_Starter_Trigger : MonoBehaviour {
    private BoxCollider boxCol;

    public WheelyBoss_script bossScript0;
    public Boss_smallWheelSpin bossSpinArm1;
    public Boss_smallWheelSpin bossSpinArm2;
    public UnityEngine.AI.NavMeshAgent bossAgent;
    public GameObject bossObj;
    /// <summary>
    /// Local positions of the boss: bossStartPos is where it is hidden and bossEndPos is where it
    /// rests. Start sets both, and BossEventStart interpolates between them.
    /// </summary>
    Vector3 bossStartPos;
    Vector3 bossEndPos;

    public GameObject cameraObj;
    private Camera camComp;
    public CameraControl camControl_script;
    private Input_script camInput;

    public Light mainLight;
    public ParticleSystem particleSys;
    public LightShow light_script;
    public AudioSource robotDance_audio_Start;
    public Boss_Level_Wall boss_level_wall_script;
    private GameObject player;
    private CubeMover player_script;

    public GameObject[] monoliths;

    public GameObject[] objects_to_disable;
    public SceneParent level_disabler;

    public GameObject renderCamObj;
    public Material renderMat;
    /// <summary>
    /// Running values for the sky material's rotation and exposure; Update advances them only while
    /// robotDance is on.
    /// </summary>
    float renderMatRotation;
    float renderMatExposure;
    public GlitchEffect renderMat_glitchScript;
    public RenderTexture renderTexture;

    public GameObject glowingMaruta;
    public GameObject fallingMaruta;
    public ParticleSystem fallingExplosionPS;

    private HackableMonolith[] hackableMonolithScripts;

    public AudioSource bossEmergeSound;
    public AudioSource ghostDropSound;

    public GameObject circleLines;
    public LineRenderer[] lr_group;
    /// <summary>
    /// Start saves each line renderer's starting width here, so BossEventStart can restore the
    /// lines after thinning them to 0.02 for the intro.
    /// </summary>
    float[] lr_group_origWidths;

    /// <summary>
    /// Latches on the first player collision, so the intro coroutine can start only once.
    /// </summary>
    bool collided = false;

    void Start() {
        boxCol = GetComponent<BoxCollider>();

        cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
        camComp = cameraObj.GetComponent<Camera>();
        particleSys.gameObject.SetActive(false);
        particleSys.Stop();
        // The boss agent stays off until the intro finishes, and the boss waits inactive at local
        // height -15.5.
        bossAgent.enabled = false;

        bossStartPos = new Vector3(0f, -15.5f, 0f);
        bossEndPos = new Vector3(0f, 0.6520914f, 0f);
        bossObj.SetActive(false);
        bossObj.transform.localPosition = bossStartPos;

        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();

        light_script = GameObject.FindGameObjectWithTag("DirectionalLight").GetComponent<LightShow>();
        mainLight = light_script.GetComponent<Light>();

        hackableMonolithScripts = new HackableMonolith[monoliths.Length];
        for (int i = 0; i < hackableMonolithScripts.Length; i++) {
            hackableMonolithScripts[i] = monoliths[i].GetComponent<HackableMonolith>();
            // These scripts stay off until the end of BossEventStart, so the monoliths cannot act
            // during the intro.
            hackableMonolithScripts[i].enabled = false;
        }

        // The dance track is silent when the saved BGM_volume is exactly 0, and a missing key also
        // reads as 0; any other saved value gives 0.7.
        robotDance_audio_Start.volume = (PlayerPrefs.GetFloat("BGM_volume") == 0.0f) ? 0.0f : 0.7f;

        // Only startWidth is stored, and it is later written back to both ends of each line.
        lr_group = circleLines.GetComponentsInChildren<LineRenderer>();
        lr_group_origWidths = new float[lr_group.Length];
        for (int i = 0; i < lr_group.Length; i++) {
            lr_group_origWidths[i] = lr_group[i].startWidth;
        }

    }

    void Update () {
        if (light_script.robotDance) {
            // Intensity is a sine times 0.2 plus 0.8, so it swings between 0.6 and 1.0 at about
            // 3.16 radians per second; the same value drives the red tint below.
            mainLight.intensity = Mathf.Sin(Time.time * (150.0f / 190.0f) * 4.0f) * 0.2f + 0.8f;
            // Keeps the render camera 2 units above the player and aimed at the boss.
            renderCamObj.transform.position = player.transform.position + new Vector3(0f, 2f, 0f);
            renderCamObj.transform.LookAt(bossObj.transform.position);
            renderMat.SetColor("_Tint", new Color(mainLight.intensity, 0f, 0f));
            // Exposure climbs 1/120 per second and caps at 3, so it reaches the cap after 360
            // seconds. Glitch intensity climbs 1/40 per second within 2 to 10, and any lower
            // starting value jumps straight to 2 on the first frame.
            renderMatExposure += Time.deltaTime / 120f;
            renderMatExposure = Mathf.Clamp(renderMatExposure, 0f, 3f);
            renderMat_glitchScript.intensity += Time.deltaTime / 40f;
            renderMat_glitchScript.intensity = Mathf.Clamp(renderMat_glitchScript.intensity, 2f, 10f);
            renderMat.SetFloat("_Exposure", renderMatExposure);
            // Rotation advances 10 degrees per second and snaps back to 0 on reaching 360.
            renderMatRotation += Time.deltaTime * 10f;
            if (renderMatRotation >= 360f) {
                renderMatRotation = 0f;
            }
            renderMat.SetFloat("_Rotation", renderMatRotation);
        }
    }

    void OnCollisionEnter (Collision other) {
        if (other.gameObject.tag == "Player" && !collided) {
            collided = true;
            transform.parent.GetComponent<Scene_activateObj>().enabled = false;
            StartCoroutine(BossEventStart());
        }
    }

    /// <summary>
    /// Every yield in this coroutine waits one physics step, so all its timings count physics
    /// steps, not seconds.
    /// </summary>
    IEnumerator BossEventStart () {
        camInput = cameraObj.GetComponent<Input_script>();
        camInput.Set_Recall_Audio_Speed(-1f);
        CubeMover playerScript = camInput.Return_PlayerScript();
        baby_maruta_animation playerAnim = playerScript.Return_PlayerAnim();
        Animator babyMarutaAnimator = playerAnim.Return_Animator();

        camControl_script = cameraObj.GetComponent<CameraControl>();
        // Camera follow, player movement, input, the navigation agent and the walk animation are
        // frozen here; the same set is switched back on near the end.
        camControl_script.enabled = false;
        playerScript.enabled = false;
        camInput.enabled = false;
        camInput.SetAgentState(false);
        playerAnim.enabled = false;
        babyMarutaAnimator.SetInteger("walk", 0);

        ghostDropSound.Play();

        Vector3 startPos = new Vector3(0f, 30f, 0f);
        Vector3 endPos = Vector3.zero;
        // Moves the falling object from local height 30 to 0 in steps of 0.02, which takes about
        // 50 physics steps.
        for (float f_lerp = 0f; f_lerp <= 1f; f_lerp += 0.02f) {
            fallingMaruta.transform.localPosition = Vector3.Lerp(startPos, endPos, f_lerp);
            yield return new WaitForFixedUpdate();
        }

        fallingExplosionPS.gameObject.SetActive(true);
        fallingExplosionPS.Play();
        fallingMaruta.SetActive(false);
        glowingMaruta.SetActive(false);

        // This flag turns on the light and sky animation in Update.
        light_script.robotDance = true;

        //thin the redline's boundaries line's
        foreach (LineRenderer l in lr_group) {
            l.startWidth = 0.02f;
            l.endWidth = 0.02f;
        }

        
        camControl_script.bossBody_obj = bossObj;
        camComp.nearClipPlane = 0.01f;

        camControl_script.set_bossLevel();

        light_script.transform.localEulerAngles = new Vector3(58.2f, 135f, -84.56f);

        particleSys.gameObject.SetActive(true);
        particleSys.Play();

        GameObject checkPointSys = GameObject.FindGameObjectWithTag("CheckpointSys");
        // Each checkpoint child is moved onto the last child's position and loses its collider, so
        // they all mark one spot and none can be entered again.
        for (int cp = 0; cp < checkPointSys.transform.childCount; cp++) {
            checkPointSys.transform.GetChild(cp).transform.position
                = checkPointSys.transform.GetChild(checkPointSys.transform.childCount - 1).transform.position;

            checkPointSys.transform.GetChild(cp).GetComponent<BoxCollider>().enabled = false;
        }

        camComp.clearFlags = CameraClearFlags.Skybox;

        // The render material becomes the camera's sky, which is the surface Update rotates, tints
        // and brightens.
        cameraObj.AddComponent<Skybox>().material = renderMat;

        boss_level_wall_script.EnableDisableWall(true);

        robotDance_audio_Start.Play();

        bossObj.SetActive(true);
        bossObj.transform.localPosition = bossStartPos;

        renderCamObj.transform.parent = transform;

        Camera renderCam_compo = renderCamObj.GetComponent<Camera>();
        renderCam_compo.targetTexture = renderTexture;
        renderCam_compo.orthographic = false;

        mainLight.shadows = LightShadows.Hard;
        mainLight.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;

        // i is one shared progress value for the camera, boss and monoliths. It rises 0.0025 per
        // step; once past 0.8, each step shrinks by 1 percent until it is no larger than 0.0003,
        // which slows the end of the motion.
        float i = 0f;
        float rateOfIncrase = 0.0025f;
        Camera mainCam_compo = cameraObj.GetComponent<Camera>();

        camComp.orthographic = false;

        cameraObj.transform.eulerAngles = new Vector3(5f, 97f, 0f);
        cameraObj.transform.position = new Vector3(1636.8f, 0.5f, -101.0f);

        bossEmergeSound.Play();

        // Worked through: 320 steps bring i to 0.8, and the shrinking step then needs about 160
        // more to pass 1, so the loop runs roughly 480 physics steps.
        while (i <= 1f) {
            cameraObj.transform.eulerAngles = new Vector3(Mathf.Lerp(5f, -21.4f, i), 97f, 0f);
            cameraObj.transform.position = new Vector3(Mathf.Lerp(1636.8f, 1631.8f, i), 0.5f, -101.0f);
            // Lerp clamps its factor, so with the 0.1 head start the boss reaches bossEndPos when
            // i hits 0.9 and holds there while the camera and monoliths finish.
            bossObj.transform.localPosition = Vector3.Lerp(bossStartPos, bossEndPos, i+0.1f);

            i += rateOfIncrase;
            if (i > 0.8f && rateOfIncrase > 0.0003f) { rateOfIncrase *= 0.99f; }
            // Each monolith keeps its x and z and slides from height 75 down to 5 in step with i.
            foreach (GameObject g in monoliths) {
                g.transform.localPosition = new Vector3(
                    g.transform.localPosition.x,
                    Mathf.Lerp(75f, 5f, i),
                    g.transform.localPosition.z
                    );
            }

            yield return new WaitForFixedUpdate();
        }

        camComp.orthographic = false;

        particleSys.loop = false;

        cameraObj.transform.eulerAngles = new Vector3(45f, 45f, 0f);

        camControl_script.cameraOffset = new Vector3(-15f, 20f, -15f);

        mainCam_compo.fov = 60f;

        // Control returns in this order: camera, boss agent and wheels, boss script, player boss
        // mode, then the monolith scripts.
        camControl_script.enabled = true;

        bossAgent.enabled = true;
        bossSpinArm1.enabled = true;
        bossSpinArm2.enabled = true;
        bossScript0.enabled = true;

        player_script.SetBossLevel();

        foreach (HackableMonolith h in hackableMonolithScripts) {
            h.enabled = true;
        }

        GameObject.FindGameObjectWithTag("GlassGroup").SetActive(false);
        GameObject.FindGameObjectWithTag("SceneParent").GetComponent<SceneParent>().StartDeactivateBeforeBoss();

        // Writes each line's saved width back to both ends.
        for (int i2 = 0; i2 < lr_group.Length; i2++) {
            lr_group[i2].startWidth = lr_group_origWidths[i2];
            lr_group[i2].endWidth = lr_group_origWidths[i2];
        }

        // The agent is reset before input, player movement and animation come back on, and only
        // then is the agent switched on again.
        camInput.ResetAgent();
        camInput.enabled = true;
        playerScript.enabled = true;
        playerAnim.enabled = true;
        camInput.SetAgentState(true);

        // Shrinks the particle system from full scale to zero over about 100 physics steps, then
        // hides it.
        for (float ps_lerp = 0f; ps_lerp <= 1f; ps_lerp += 0.01f) {
            particleSys.gameObject.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ps_lerp);
            yield return new WaitForFixedUpdate();
        }
        particleSys.gameObject.SetActive(false);
        
        // With the collider off, this object cannot be collided with again, on top of the collided
        // latch.
        boxCol.enabled = false;

        yield return null;
    }


}
