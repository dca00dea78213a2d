/*
 * Shows a paper overlay the first time the player collides with this object: the canvas is
 * activated, the collider is disabled, and the image and text scale from 0 to 1 frame by frame.
 * Once that zoom finishes, a left click while the canvas is active scales them back down and hides
 * the canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LinedPaperScript : MonoBehaviour 
{
    public GameObject PaperCanvas;
    bool AlreadyInteractedWith;
    RectTransform paperImg;
    RectTransform paperText;

	void Start () 
	{
        paperImg = PaperCanvas.transform.GetChild(0).GetComponent<RectTransform>();
        paperText = PaperCanvas.transform.GetChild(1).GetComponent<RectTransform>();
        paperImg.localScale = Vector3.zero;
        paperText.localScale = Vector3.zero;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && PaperCanvas.activeSelf && AlreadyInteractedWith)
        {
            StartCoroutine(ZoomOutElements());
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && AlreadyInteractedWith == false)
        {
            PaperCanvas.SetActive(true);
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(ZoomElements());
        }
    }

    IEnumerator ZoomElements()
    {
        // Float steps of 0.1 can accumulate error and miss 1.0, so the scale is set exactly after
        // the loop.
        for (float i = 0f; i <= 1f; i += 0.1f)
        {
            paperImg.localScale = Vector3.one * i;
            paperText.localScale = Vector3.one * i;
            yield return new WaitForEndOfFrame();
        }
        paperImg.localScale = Vector3.one;
        paperText.localScale = Vector3.one;
        // This is set only here, so clicks during the zoom-in do not start the zoom-out.
        AlreadyInteractedWith = true;
    }

    IEnumerator ZoomOutElements()
    {
        for (float i = 1f; i >= 0f; i -= 0.1f)
        {
            paperImg.localScale = Vector3.one * i;
            paperText.localScale = Vector3.one * i;
            yield return new WaitForEndOfFrame();
        }
        paperImg.localScale = Vector3.zero;
        paperText.localScale = Vector3.zero;
        PaperCanvas.SetActive(false);
    }

}
