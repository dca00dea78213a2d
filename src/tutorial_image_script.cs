/*
 * Tutorial popup. When the Player enters the trigger, the game pauses and the canvas is shown. The
 * image, its frame and the camera blur fade in, and the hack or rewind button can be unlocked.
 * ExitTutorialMenu resumes time, hides everything and switches this trigger object off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class tutorial_image_script : MonoBehaviour {

    public GameObject canvas_obj;
    public Image tut_img_comp;

    public Image frame_img_comp;

    Blur blurScript;

    Input_script input_script;


    public bool hacking;
    public bool rewind;

	void Start ()
    {
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        blurScript = camera.GetComponent<Blur>();
        // Blur starts at zero spread so FadeIn can raise it.
        blurScript.blurSpread = 0;

        input_script = camera.GetComponent<Input_script>();

        canvas_obj.SetActive(false);
	}
	
	void Update () {
	
	}

    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.tag == "Player")
        {

            StopAllCoroutines();
            StartCoroutine(FadeIn());
            // Pauses the game; FadeIn keeps running because it waits in real time.
            Time.timeScale = 0;
            canvas_obj.SetActive(true);
            blurScript.enabled = true;

            if (hacking == true)
            {
               input_script.EnableHackButton();
            }

            if(rewind == true)
            {
                input_script.EnableRewindButton();

            }
        }
    }

    public void ExitTutorialMenu()
    {
        Time.timeScale = 1;
        canvas_obj.SetActive(false);
        blurScript.enabled = false;
        // The trigger object is disabled, so the tutorial shows only once.
        gameObject.SetActive(false);
    }

    IEnumerator FadeIn()
    {
        // About 50 steps of 0.02, each 0.03 seconds apart in real time, for roughly 1.5 seconds.
        // The frame ends near two-thirds alpha and the blur spread reaches 0.5.
        for (float i = 0; i <= 1; i += 0.02f)
        {

            tut_img_comp.color = new Color(1,1,1,i);
            frame_img_comp.color = new Color(0, 0, 0, i * 0.66f);

            blurScript.blurSpread = Mathf.Lerp(0, 0.5f, i);
            yield return new WaitForSecondsRealtime(0.03f);

        }
    }


    IEnumerator FadeOut()
    {
        // Fades both images down in 0.1 steps, one per frame, then hides the canvas.
        for (float i = 1; i >= 0; i -= 0.1f)
        {
            tut_img_comp.color = new Color(1, 1, 1, i);
            frame_img_comp.color = new Color(0, 0, 0, i);

           
            yield return new WaitForEndOfFrame();
        }


        canvas_obj.SetActive(false);

    }


}
