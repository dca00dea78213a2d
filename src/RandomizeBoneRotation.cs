/*
 * Places this object at a random point on a ring of radius 4.5 to 6.5 around its parent's origin,
 * at height 1 to 6. It gives the object and every child a random rotation. Each frame, each one
 * turns along its own random direction at a speed that varies with Perlin noise of its current
 * angles.
 */
using UnityEngine;

public class RandomizeBoneRotation : MonoBehaviour
{
    private Transform[] t_children;
    private Vector3[] rotDir;

    // Use this for initialization
    private void Start()
    {
        float randAngle = Random.Range(0f, 2 * Mathf.PI);
        float randRadi = Random.Range(4.5f, 6.5f);
        float randHeight = Random.Range(1f, 6f);
        transform.localPosition = new Vector3(Mathf.Sin(randAngle) * randRadi, randHeight, Mathf.Cos(randAngle) * randRadi);

        // GetComponentsInChildren includes this object's own transform, so it spins too.
        t_children = GetComponentsInChildren<Transform>();

        foreach (Transform t in t_children)
        {
            t.localEulerAngles = Random.onUnitSphere * 360;
        }
        rotDir = new Vector3[t_children.Length];
        for (int i = 0; i < rotDir.Length; i++)
        {
            rotDir[i] = Random.onUnitSphere;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < t_children.Length; i++)
        {
            Transform t = t_children[i];
            t.localEulerAngles = t.localEulerAngles + rotDir[i] * Mathf.PerlinNoise(t_children[i].localEulerAngles.x, t_children[i].localEulerAngles.z) * Time.deltaTime * 30;
        }
    }
}
