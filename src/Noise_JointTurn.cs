/*
 * Turns a joint by Perlin noise on each enabled axis, including in edit mode. Each axis samples
 * noise at its own random offset along time, centers it on zero, scales it by its range and the
 * overall amplitude, and adds its start angle. Disabled axes keep the angle read in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Noise_JointTurn : MonoBehaviour 
{
    public bool xTurn;
    public bool yTurn;
    public bool zTurn;

    public float xRange;
    public float yRange;
    public float zRange;
    float randomX;
    float randomY;
    float randomZ;
    public float startX;
    public float startY;
    public float startZ;
    float x;
    float y;
    float z;
    public float speedMult = 3.0f;
    public float overallAmplitude = 1.0f;
	// Use this for initialization
	void Start () 
    {
        randomX = Random.Range(-10.0f, 10.0f);
        randomY = Random.Range(-10.0f, 10.0f);
        randomZ = Random.Range(-10.0f, 10.0f);
        x = transform.localEulerAngles.x;
        y = transform.localEulerAngles.y;
        z = transform.localEulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(xTurn)
            x = ((Mathf.PerlinNoise(randomX + Time.time * speedMult, 0) -0.5f) * xRange) * overallAmplitude + startX;
        if(yTurn)
            y = (Mathf.PerlinNoise(randomY + Time.time * speedMult, 0) - 0.5f) * yRange * overallAmplitude + startY;
        if (zTurn)
            z = (Mathf.PerlinNoise(randomZ + Time.time * speedMult, 0) - 0.5f) * zRange * overallAmplitude + startZ;
        transform.localEulerAngles = new Vector3(x, y, z);
	}
}
