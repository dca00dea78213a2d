/*
 * Runs a one-time scripted scene, either when the player enters the trigger or when
 * Start_TriggerEvent is called. At load, children not named "bird" are hidden. When the scene
 * runs, the trigger object sinks to ground level in step with an audio clip. Then the gravestone
 * hides, every graveyard_maruta clumps toward the player, and the hidden children appear. Five
 * seconds later, backToReality starts its timer.
 */
using UnityEngine;
using System.Collections;

public class TrippyArea : MonoBehaviour {
    public GameObject[] children_distance, bird_distance;
    public GameObject child_trigger;
    public GameObject smoke;

    private Camera cam;
    private Light light;
    private Grayscale_glitch grayscale_glitch_comp;
    private GameObject player;
    private float distance;

    private bool childrenActivated;

    private BoxCollider box_col;

    public Material floatyGlass_cubes_material;
    public backToReality backToReality_script;

    graveyard_maruta[] g_maruta_scripts;
    public GameObject graveStone_obj;

    bool alreadyStarted;
    public backToReality b_t_r_script;
    public AudioSource intoLight_audio;

    public BoxCollider[] smoke_glitch_boxCol_disable;
    public Graveyard_headclick headClick_script;

    /// <summary>
    /// Needs objects tagged MainCamera, DirectionalLight and Player in the scene.
    /// </summary>
    void Awake () {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        light = GameObject.FindGameObjectWithTag("DirectionalLight").GetComponent<Light>();
        grayscale_glitch_comp = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Grayscale_glitch>();

        box_col = GetComponent<BoxCollider>();

        var hiddenChildren = new System.Collections.Generic.List<GameObject>();
        var birds = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children whose names contain "bird" stay visible; all others are hidden and kept in
            // children_distance so the event can reveal them later.
            if (transform.GetChild(i).gameObject.name.Contains("bird"))
            {
                birds.Add(transform.GetChild(i).gameObject);
            }
            else
            {
                hiddenChildren.Add(transform.GetChild(i).gameObject);
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        children_distance = hiddenChildren.ToArray();
        bird_distance = birds.ToArray();
        player =  GameObject.FindGameObjectWithTag("Player");
		g_maruta_scripts = FindObjectsOfType<graveyard_maruta>();
    }

    void Update () {
    }

    void OnTriggerEnter(Collider col) {
        // childrenActivated is set as soon as TriggerEvent starts, so later entries do nothing;
        // the listed smoke colliders are switched off first.
        if (col.gameObject.tag == "Player" && childrenActivated == false) {
            foreach (BoxCollider a in smoke_glitch_boxCol_disable)
            {
                a.enabled = false;
            }
            StartCoroutine(TriggerEvent());
        }
    }

    /// <summary>
    /// alreadyStarted is set before the coroutine's first yield, so a second call, even in the same
    /// frame, starts nothing.
    /// </summary>
    public void Start_TriggerEvent() {
        if (alreadyStarted == false) {
            StartCoroutine(TriggerEvent());
        }
    }

    IEnumerator TriggerEvent() {
        childrenActivated = true;
        child_trigger.SetActive(true);
        box_col.enabled = false;
        headClick_script.Switch_to_postImpact();
        alreadyStarted = true;

        intoLight_audio.time = 0;
        intoLight_audio.Play();
        var startYPos = child_trigger.transform.position.y;
        while (child_trigger.transform.position.y > 0)
        {
            // The fall follows audio playback time, not frame time: at 0.76 seconds the object is
            // halfway down, and at 1.519 seconds it reaches y 0, which ends the loop.
            float yPos = Mathf.Lerp(startYPos, 0, intoLight_audio.time / 1.519f);
            child_trigger.transform.position = new Vector3(child_trigger.transform.position.x, yPos, child_trigger.transform.position.z);

            // Real-time waits keep the fall stepping even if the time scale changes.
            yield return new WaitForSecondsRealtime(1f / 60f);
        }
        graveStone_obj.SetActive(false);
		foreach (graveyard_maruta a in g_maruta_scripts) {
			a.Start_ClumpUpToPlayer ();
		}
		Color floatyGlass_default_color = floatyGlass_cubes_material.GetColor ("_EmissionColor");
        child_trigger.SetActive(false);
        smoke.SetActive(true);
        foreach (GameObject go in children_distance) {
            // child_trigger and smoke are skipped so they keep the states just set above.
            if (go != child_trigger && go != smoke) {
                go.SetActive(true);
            }
        }
        // This wait uses scaled time, unlike the fall above.
        yield return new WaitForSeconds(5.0f);
        backToReality_script.StartTimerBackToReality();
    }
}
