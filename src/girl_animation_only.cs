/*
 * Drives the Animator's "walking" and "running" bools from this object's movement between frames.
 * When the position is unchanged, both are off. When it is moving, the character runs if the
 * parent CubeMover reports detected and walks otherwise.
 */
using UnityEngine;

public class girl_animation_only : MonoBehaviour {

    private Animator anim;

    public string animationName = "walking";

    private Vector3 currentPos;
    private Vector3 pastPos;

    // Use this for initialization
    void Start() {
        anim = GetComponent<Animator>();
        anim.SetBool(animationName, true);

        player_script = GetComponentInParent<CubeMover>();

    }

    // Update is called once per frame
    void Update() {

        currentPos = transform.position;

        // Exact vector equality, so any movement at all counts as moving.
        if (currentPos == pastPos) {
            anim.SetBool("running", false);
            anim.SetBool("walking", false);
        }
        else {
            if (player_script.detected) {
                anim.SetBool("running", true);
                anim.SetBool("walking", false);
            }
            else {
                anim.SetBool("running", false);
                anim.SetBool("walking", true);
            }
        }

        pastPos = currentPos;
    }


    public Material aliveMat;
    public Material deadMat;
    private SkinnedMeshRenderer smr;
    private CubeMover player_script;
    private Material[] smrMat = new Material[1];
}
