/*
 * Makes the attached Fisheye effect wobble by driving each axis strength with a sine of a randomly
 * offset phase.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MemoryLevel_Camera : MonoBehaviour 
{
    Fisheye fishEye_comp;
    float x;
    float y;
    // Use this for initialization
    void Start () 
    {
        fishEye_comp = GetComponent<Fisheye>();
        x = Random.Range(0.0f, 10.0f);
        y = Random.Range(0.0f, 10.0f);
    }
	
	// Update is called once per frame
	void Update () 
    {
        x += Time.deltaTime;
        y += Time.deltaTime;
        // Maps the sine's -1..1 range onto a strength of 0..0.3.
        fishEye_comp.strengthX = Mathf.Sin(x) * 0.15f + 0.15f;
        fishEye_comp.strengthY = Mathf.Sin(y) * 0.15f + 0.15f;
	}
}
