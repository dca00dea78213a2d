/*
 * Controls the Grayscale effect on the same object. Start switches it off, and Update switches it
 * back on and swings its ramp offset along a sine. Activate starts a loop that swaps the ramp
 * texture every two seconds until Deactivate stops it.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class Grayscale_glitch : MonoBehaviour {

    public Texture [] textures;

    Grayscale grayscale_comp;

    float rampOffsetValue = 0f;
    public float speed;

    void Awake() {

    }

	void Start () {
     grayscale_comp = GetComponent<Grayscale>();

     grayscale_comp.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!grayscale_comp.enabled) {
            grayscale_comp.enabled = true;
        }
        rampOffsetValue += Time.deltaTime * speed;

        // The sine keeps rampOffset between -0.5 and 0.5. speed sets how fast it swings.
        grayscale_comp.rampOffset = Mathf.Sin(rampOffsetValue) * 0.5f;
    }

    IEnumerator ApplyGlitch () {
        // Random.value is scaled by Length-1 and rounded to pick an index. With 3 textures, 0.6
        // gives round(1.2) = 1.
        grayscale_comp.textureRamp = textures[Mathf.RoundToInt(Random.value * (textures.Length - 1))];
        yield return new WaitForSeconds(2f);
        grayscale_comp.enabled = true;
        StartCoroutine(ApplyGlitch());
    }


    public void Activate () {
        StartCoroutine(ApplyGlitch());
    }

    public void Deactivate()  {
        StopAllCoroutines();
    }
}
