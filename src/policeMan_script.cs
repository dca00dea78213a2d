/*
 * Patrols a police character between the children of targetsFolder. A random child is the target,
 * and the NavMeshAgent is sent there every frame. Once within 5 units, time accumulates, and after
 * more than 2 seconds a new random target is picked. Agent speed is reset each frame to 25 times
 * the child policeMan_animation_script's walk_multiplier. Animator playback speed and the "walk"
 * bool follow the agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class policeMan_script : MonoBehaviour {
    private Animator anim;
    private NavMeshAgent agent;

    private GameObject player, playerModel;

    private float distanceToTarget;

    private GameObject[] targets;

    public GameObject targetsFolder;
    private int targetNum;

    private static float targetDistThresh = 5.0f;
    private static float targetTimerThresh = 2.0f;
    private static float agentInitSpeed = 25.0f;

    //time at target stuff
    private float atTarget_timer;

    private policeMan_animation_script popoAnim_script;

    private void Awake() {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        popoAnim_script = GetComponentInChildren<policeMan_animation_script>();

        player = GameObject.FindGameObjectWithTag("Player");
        playerModel = player.transform.GetChild(0).gameObject;

        targets = new GameObject[targetsFolder.transform.childCount];
        for (int i = 0; i < targetsFolder.transform.childCount; i++) {
            targets[i] = targetsFolder.transform.GetChild(i).gameObject;
        }

        targetNum = Mathf.FloorToInt(Random.Range(0f, targets.Length));

        //randomize the speeds
        agent.speed = Random.Range(0.1f, 0.2f);
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Runs before PatrolMode, so it uses the previous frame's speed, e.g. 25 × 1 / 15 ≈ 1.67.
        anim.speed = agent.speed / 15;

        PatrolMode();

        UpdateAnimationState();
    }

    private void PatrolMode() {
        distanceToTarget = Vector3.Distance(transform.position, targets[targetNum].transform.position);
        if (distanceToTarget < targetDistThresh) {
            // The timer is not reset on leaving the radius, so time near a target carries over
            // until a switch happens.
            atTarget_timer += Time.deltaTime;

            if (atTarget_timer > targetTimerThresh) {
                SelectNewTarget();
                atTarget_timer = 0;
            }
        }

        agent.SetDestination(targets[targetNum].transform.position);
        agent.speed = agentInitSpeed * popoAnim_script.walk_multiplier;
    }

    private void SelectNewTarget() {
        // The new pick can repeat the current target.
        targetNum = Mathf.FloorToInt(Random.Range(0f, targets.Length));
    }

    //Animations
    private void UpdateAnimationState() {
        // Any nonzero agent velocity counts as walking.
        if (agent.velocity.magnitude > 0) {
            anim.SetBool("walk", true);
        }
        else {
            anim.SetBool("walk", false);
        }

    }

}
