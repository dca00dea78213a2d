/*
 * Shakes this object's rotation around a given base angle for 75 physics steps, then sets it back
 * to exactly that angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Camera_Shake_Method : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Shake_Camera_void (Vector3 angle)
    {
        StartCoroutine(Shake_Camera(angle));
    }

    IEnumerator Shake_Camera (Vector3 angle)
    {
        Vector3 origAngle = angle;
        float shakeAmount = 3f;
        int shakeLength = 75;

        for (int i = 0; i < shakeLength; i++)
        {
            if (i > 50)
            {
                // From step 51, the amplitude keeps only a tenth of itself each step (3, then 0.3,
                // then 0.03 degrees), so the shake fades almost at once.
                shakeAmount = Mathf.Lerp(shakeAmount, 0f, 0.9f);
            }
            // The random point in the unit sphere, times the amplitude, offsets each axis by up to
            // that many degrees.
            transform.eulerAngles = origAngle + Random.insideUnitSphere * shakeAmount;
            yield return new WaitForFixedUpdate();
        }
        transform.eulerAngles = origAngle;
    }
}
