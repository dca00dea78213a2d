/*
 * Swings the object back and forth around its local x axis along a sine curve, and starts its
 * audio at a random point in the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwingScript : MonoBehaviour {

    float sinVal;
    public float swingSpeed = 2.33f;
    public float range = 30f;

    AudioSource asource;

    // Use this for initialization
    void Start () {
        // A random starting phase and a random audio start keep several swinging objects out of
        // step.
        sinVal = Random.value * Mathf.PI * 2f;
        asource = GetComponentInParent<AudioSource>();
        asource.time = Random.Range(0f, asource.clip.length);
    }

    public void StopSound()
    {
        asource.Stop();
    }

    // Update is called once per frame
    void Update () {
        sinVal += Time.deltaTime * swingSpeed;
        // The phase wraps back to 0 at 2π. At 2.33 radians per second, one full swing takes about
        // 2.7 seconds.
        if (sinVal >= Mathf.PI * 2f)
        {
            sinVal = 0f;
        }
        float xAngle = Mathf.Sin(sinVal) * range;
        transform.localEulerAngles = new Vector3(xAngle, 0f, 0f); 
    }

    IEnumerator Capture_Shots()
    {
        float timeUnit = 1f / 30f;
        int incrementalCounter = 0;

        // This steps the phase at a fixed 1/30 second with a 30° range, and stops when the phase
        // reaches 2π instead of wrapping.
        while (sinVal < Mathf.PI * 2f)
        {
            sinVal += timeUnit * swingSpeed;
            float xAngle = Mathf.Sin(sinVal) * 30f;
            transform.localEulerAngles = new Vector3(xAngle, 0f, 0f);
            incrementalCounter++;
            yield return new WaitForSeconds(timeUnit);
        }
    }


}
