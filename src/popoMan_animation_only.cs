/*
 * Drives the "walk" animation of a character under an enemySc. While hacked, it walks at playback
 * speed 4. Otherwise playback speed follows agent.speed × 0.95. When the position did not change
 * since last frame, walk is switched off at speed 0.5.
 */
using UnityEngine;
using UnityEngine.AI;

public class popoMan_animation_only : MonoBehaviour{

    public NavMeshAgent agent;

    private Animator anim;

    private string animationName = "walk";

    private Vector3 currentPos;
    private Vector3 pastPos;

    private enemySc parent_script;

    // Use this for initialization
    void Start() {
        anim = GetComponent<Animator>();
        anim.SetBool(animationName, true);

        parent_script = GetComponentInParent<enemySc>();
    }

    // Update is called once per frame
    void Update() {

        currentPos = transform.position;

        if (parent_script.hacked) {
            anim.SetBool(animationName, true);
            anim.speed = 4;
        }
        else {
            // This speed only holds while moving; the stationary branch below replaces it with
            // 0.5.
            anim.speed = agent.speed * 0.95f;
            // Exact vector equality, so any movement counts as moving.
            if (currentPos == pastPos) {

                anim.speed = 0.5f;

                anim.SetBool(animationName, false);
            }
            else {
                anim.SetBool(animationName, true);
            }
        }

        pastPos = currentPos;
    }
}
