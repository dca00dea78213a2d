/*
 * Animates and visualizes the player's NavMesh navigation each frame. "walking" is on while the
 * remaining distance exceeds the agent's stopping distance. The LineRenderer is redrawn through
 * the current path's corners, and the destination marker is placed 0.02 units above the
 * destination.
 */
using UnityEngine;
using UnityEngine.AI;

public class girl_playerScript : MonoBehaviour {

    private Animator anim;
    private NavMeshAgent agent;
    public GameObject dest_sprite_obj;
    private LineRenderer lr;

    private float dotHeight = 0.02f;

    private void Awake() {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        lr = GetComponent<LineRenderer>();
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        if (agent.remainingDistance <= agent.stoppingDistance) {
            anim.SetBool("walking", false);
        }
        else {
            anim.SetBool("walking", true);
        }

        DrawPathAndDot();

    }

    private void DrawPathAndDot() {

        // The vertex count is set to the corner count first so every SetPosition index below is
        // valid.
        lr.SetVertexCount(agent.path.corners.Length);
        for (int i = 0; i < agent.path.corners.Length; i++) {
            lr.SetPosition(i, agent.path.corners[i]);
        }

        dest_sprite_obj.transform.position = agent.destination + new Vector3(0, dotHeight, 0);
    }

}
