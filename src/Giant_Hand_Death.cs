/*
 * Sets this object's local rotation each frame by interpolating between two sets of Euler angles
 * by lerpVal, which Giant_Hand_Death_Parent writes.
 */
using UnityEngine;

public class Giant_Hand_Death : MonoBehaviour
{
    public Vector3 startRot, endRot;
    public float lerpVal;

    // Use this for initialization
    void Start()
    {
        lerpVal = 0;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localEulerAngles = Vector3.Lerp(startRot, endRot, lerpVal);
    }
}
