/*
 * Sends the player agent to playerTarget at start. After the first two-finger touch, it keeps
 * lowering Cam_input_HK's distance by 20 units per second from then on; that script's own clamp
 * stops it at 50.
 */
using UnityEngine;
using UnityEngine.AI;

public class airportTerminalScene : MonoBehaviour {

    public NavMeshAgent playerNavMesh;
    public GameObject playerTarget;

    private Cam_input_HK camHK;

    private bool zoom;

    // Use this for initialization
    void Start() {
        playerNavMesh.SetDestination(playerTarget.transform.position);
        camHK = GetComponent<Cam_input_HK>();
    }

    // Update is called once per frame
    void Update() {
        if (Input.touchCount == 2) {
            zoom = true;
        }

        if (zoom) {
            camHK.distance -= Time.deltaTime * 20;
        }
    }
}
