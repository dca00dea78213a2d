/*
 * Jitters every bone under the third-level child of this object each frame by a random offset
 * scaled by frame time and by a multiplier clamped to 1–10 at start; the offsets accumulate, so
 * the bones wander.
 */
using UnityEngine;

public class Glitchy_Maruta : MonoBehaviour
{
    Transform[] allBones;
    public float multiplier;

    // Use this for initialization
    void Start()
    {
        allBones = transform.GetChild(0).GetChild(0).GetChild(0).GetComponentsInChildren<Transform>();
        multiplier = Mathf.Clamp(multiplier, 1, 10);
    }

    // Update is called once per frame
    void Update()
    {

        foreach (Transform t in allBones)
        {
            var rand = Random.insideUnitSphere;
            var vect = new Vector3(rand.x, Mathf.Clamp(rand.y, 0, 100), rand.z);

            t.localPosition += vect * Time.deltaTime * multiplier;
        }
    }

    
}
