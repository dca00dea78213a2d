/*
 * Runs an intro camera move along z at a fixed height. One touch pulls the camera back and two
 * touches push it forward, within the range -150 to -14. On reaching -14, the player switches from
 * NavMeshObstacle to NavMeshAgent, girl_playerScript is enabled, and the agent is sent to
 * (0,0,-270). From then on, the camera follows the player at the offset captured at that moment.
 */
using UnityEngine;
using UnityEngine.AI;

public class HK_camera_tracking : MonoBehaviour {

    public NavMeshAgent playerAgent;
    public NavMeshObstacle playerObst;

    public girl_playerScript girl_script;

    private bool followPlayerCam;

    public GameObject girl_model;

    private Vector3 offset;

    private float z = -50;

    public float movementScale = 1.0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        if (Input.touchCount == 1) {
            z -= Time.deltaTime * movementScale;
        }
        if (Input.touchCount == 2) {
            z += Time.deltaTime * movementScale;
        }

        // The clamp makes z land exactly on -14, which the equality check below relies on.
        z = Mathf.Clamp(z, -150, -14);

        if (!followPlayerCam) {
            transform.position = new Vector3(0, 22.4f, z);
        }

        if (z == -14 && !followPlayerCam) {
            playerObst.enabled = false;
            playerAgent.enabled = true;

            girl_script.enabled = true;

            playerAgent.SetDestination(new Vector3(0, 0, -270));

            followPlayerCam = true;

            // The offset is captured once, so the camera keeps its handoff position relative to
            // the player.
            offset = playerAgent.gameObject.transform.position - transform.position;
        }

        // Camera follows player
        if (followPlayerCam) {
            // A factor of deltaTime per frame makes the follow ease in rather than snap.
            transform.position = Vector3.Lerp(transform.position,
                                              playerAgent.gameObject.transform.position - offset,
                                              Time.deltaTime);

        }

    }
}
