/*
 * Drives a full-screen black Image. After Start it fades from opaque to clear over about one
 * second in Update, then hides and deactivates its object. FadeIn repeats that fade in 0.05 alpha
 * steps. FadeOut runs the other way, and the two are started through Start_FadeIn and
 * Start_FadeOut.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeImage_canvas : MonoBehaviour {

    Image image;

    bool started = false;
    private float alphaVal = 1f;

    /// <summary>
    /// The Image is cached here so Start, Update and the coroutines can use it, so the Image must
    /// be on this GameObject.
    /// </summary>
    public void Awake() {
        image = this.GetComponent<Image>();
    }

    public void Start() {
        image.enabled = true;
        image.color = Color.black;
    }

    void Update() {
        if(!started) {
            // Alpha drops by each frame's elapsed time, so the fade lasts about one second at any
            // frame rate.
            image.color = new Color( 0f, 0f, 0f, alphaVal);
            alphaVal -= Time.deltaTime;

            // At zero alpha the overlay hides and the object deactivates. This stops Update and
            // any coroutine on it.
            if (alphaVal <= 0f) {
                started = true;
             image.color = Color.clear;
                image.enabled = false;
                    this.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator FadeIn() {
        image.enabled = true;
        image.color = Color.black;

        // Alpha falls by 0.05 per wait, about twenty steps from opaque to clear.
        for ( float i = 1f; i >= 0f; i -= 0.05f) {

            image.color = new Color(0f, 0f, 0f, i);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        image.color = Color.clear;
        image.enabled = false;
        this.gameObject.SetActive(false);
        StopCoroutine(FadeIn());
       yield return null;
    }

    IEnumerator FadeOut() {
        image.enabled = true;
        image.color = Color.clear;

        // Alpha rises by 0.05 per step with waits a fifth as long as FadeIn's, and the screen is
        // left solid black and active.
        for (float i = 0f; i <= 1f; i += 0.05f) {
            image.color = new Color(0f, 0f, 0f, i);
            yield return new WaitForSeconds(Time.fixedDeltaTime / 5f);
        }
        image.color = Color.black;
        StopCoroutine(FadeOut());
        yield return null;
    }

    public void Start_FadeIn() {
        StartCoroutine(FadeIn());
    }

    public void Start_FadeOut() {
        StartCoroutine(FadeOut());
    }

    void InActivateObject() {
        DestroyObject(this.gameObject);
        this.gameObject.SetActive(false);
    }
    
}
