/*
 * For each of numPointsLarge angles around Y, Awake adds three points: one on the inner radius
 * angleApart degrees before the angle, one on the outer radius at it, and one inner point after
 * it. The result is a spiked ring. FixedUpdate then spins the object about its local Y axis at a
 * random rate of up to 0.05 degrees per step, in either direction.
 */
using UnityEngine;

public class Line_Draw_TriAngles : MonoBehaviour {

    public LineRenderer lr;
    public float largeR, smallR;
    public float angleApart;
    public int numPointsLarge;
    float spinSpeed;
    float spinAngle;
    public bool localSpin = true;

    // Use this for initialization
    void Awake () {
        lr.startWidth = 0.05f;
        lr.endWidth = 0.05f;
        spinSpeed = Random.Range(-0.05f, 0.05f);
        lr.positionCount = numPointsLarge * 3;

        // Dividing by numPointsLarge - 1 makes the first and last spikes coincide at 0 and 2π.
        float ANGLE = (2 * Mathf.PI) / (numPointsLarge - 1);
        for (int i = 0; i < numPointsLarge; i++)
        {
            float angle = ANGLE * i;
            Vector3 tempPosSmall = new Vector3(Mathf.Sin(angle-angleApart*Mathf.Deg2Rad) * smallR, 0, Mathf.Cos(angle-angleApart* Mathf.Deg2Rad) * smallR);
            Vector3 tempPosSmall2 = new Vector3(Mathf.Sin(angle + angleApart * Mathf.Deg2Rad) * smallR, 0, Mathf.Cos(angle + angleApart * Mathf.Deg2Rad) * smallR);

            Vector3 tempPosLarge = new Vector3(Mathf.Sin(angle) * largeR, 0, Mathf.Cos(angle) * largeR);

            lr.SetPosition(3*i, tempPosSmall);
            lr.SetPosition(3*i+1, tempPosLarge);
            lr.SetPosition(3*i+2, tempPosSmall2);
        }

    }
    private void FixedUpdate()
    {
        if (localSpin)
        {
            spinAngle += spinSpeed;
            transform.localEulerAngles = new Vector3(0f, spinAngle, 0f);
        }
    }

}
