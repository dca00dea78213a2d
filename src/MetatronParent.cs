/*
 * Drives a click-driven transition. Holding the mouse, or idling for over a second, advances two
 * lerp values that every child metatron uses to move its dots and draw its lines. Once the dot
 * value reaches 1, the camera rises, then the clone rises, then a grayscale ramp fades in with the
 * audio phases. After about half a second of grayscale, the parent's start_script BackToReality is
 * called.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class MetatronParent : MonoBehaviour 
{
    public float dotPosLerpValue;
    public float lineLengthLerpValue;
    public float transitionMultiplier;
    public AudioSource phase1;
    public AudioSource phase2;
    public AudioSource phase3;
    public AudioSource unit731;
    metatron[] metatron_scripts;
    public GameObject clone;
    public GameObject camera;
    bool moveCamera;
    bool moveClone;

    public float grayscaleCounter;
    Grayscale camGrayScale_component;
    start_script parentStartScript;
    bool mouseClicked;

    public float idleTimer;

	// Use this for initialization
	void Start () 
    {
        metatron_scripts = transform.GetComponentsInChildren<metatron>();
        camGrayScale_component = camera.GetComponent<Grayscale>();
        camGrayScale_component.enabled = false;
        parentStartScript = transform.parent.GetComponent<start_script>();
	}
	
	// Update is called once per frame
	void Update () 
    {

        mouseClicked = false;

        // Idle time grows every frame, but holding the button subtracts the same delta. So it only
        // rises while the button is up.
        idleTimer += Time.deltaTime;

        if(Input.GetMouseButton(0))
        {
            dotPosLerpValue += Time.deltaTime * 7.5f;
            lineLengthLerpValue += Time.deltaTime * 3.5f;
            mouseClicked = true;
            if (phase1.isPlaying == false)
            {
                phase1.Play();
            }

            idleTimer -= Time.deltaTime;
        }


        // After more than a second without holding, the sequence advances on its own at the same
        // rates as holding.
        if (idleTimer > 1.0f)
        {
            dotPosLerpValue += Time.deltaTime * 7.5f;
            lineLengthLerpValue += Time.deltaTime * 3.5f;
        }

        

        foreach(metatron script in metatron_scripts)
        {
            script.MoveDotsToEnd(dotPosLerpValue);
            script.DrawDotsToOthers(lineLengthLerpValue);
            // Children wander only while the button is up and before the dots have arrived.
            if (mouseClicked == false && dotPosLerpValue < 1.0f)
            {
                script.MoveAround();
            }
        }

        if (dotPosLerpValue >= 1.0f)
        {
            moveCamera = true;
            if (phase2.isPlaying == false)
            {
                phase2.Play();
                unit731.Play();
            }
        }

        // The camera keeps climbing until its local y reaches 7.81. That hands over to the clone,
        // which stops at 24.
        if(moveCamera && !moveClone)
        {
            lineLengthLerpValue += Time.deltaTime / 2.0f;
            camera.transform.localPosition = new Vector3(camera.transform.localPosition.x, camera.transform.localPosition.y + Time.deltaTime * transitionMultiplier, camera.transform.localPosition.z);
        }

        if(camera.transform.localPosition.y >= 7.81f)
        {
            moveCamera = false;
            moveClone = true;
        }

        if(moveClone)
        {
            if (clone.transform.localPosition.y <= 24.0f)
            {
                clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y + Time.deltaTime * transitionMultiplier, clone.transform.localPosition.z);
            }
        }

        if (clone.transform.localPosition.y > 24.0f)
        {
            camGrayScale_component.enabled = true;
            camGrayScale_component.rampOffset += Time.deltaTime * 8.0f;
            grayscaleCounter += Time.deltaTime;
            if (phase3.isPlaying == false)
            {
                phase3.Play();
            }
        }

        // The counter passes 0.5 about half a second after grayscale starts. From then on,
        // BackToReality is called on every following frame.
        if (grayscaleCounter > 0.5f)
        {
            parentStartScript.BackToReality();
        }
	}
}
