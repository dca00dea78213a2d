/*
 * Starts the walking animation. The character then eases toward its on-screen position and angles
 * while mainCanvas is active, and toward the off-screen ones otherwise.
 */
using UnityEngine;

public class introscreen_character : MonoBehaviour {

    Animator anim;

    public Vector3 startScreenPos;
    public Vector3 offScreenPos;
    public Vector3 startScreenAngles;
    public Vector3 offScreenAngles;

    public GameObject mainCanvas;

	void Start () {
        anim = GetComponent<Animator>();
        anim.SetBool("walking", true);
	}
	
	void Update ()
    {
        if(mainCanvas.activeInHierarchy)
        {
            // Each frame covers Time.deltaTime * 5 of the remaining gap, about 8% at 60 frames per
            // second, so the motion slows as it nears the target.
            transform.position = Vector3.Lerp(transform.position, startScreenPos, Time.deltaTime * 5 );
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, startScreenAngles, Time.deltaTime * 10 );
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, offScreenPos, Time.deltaTime * 5 );
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, offScreenAngles, Time.deltaTime * 10 );
        }
    }
}
