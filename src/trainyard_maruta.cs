/*
 * Animated figure used in the train yard. Update snaps it back to local x -100 whenever its local
 * x turns positive. Start_Levitate stops the Animator, bends every transform in the hierarchy to
 * random angles, then raises and spins the figure on every physics step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class trainyard_maruta : MonoBehaviour
{
    /// <summary>
    /// Maximum random bend in degrees on each axis, shared by all instances.
    /// </summary>
    static float randomJointAmount = 45f;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        //this means its on the x plane and we want to squish it down
        if (transform.localPosition.x > 0)
        {
            transform.localPosition = new Vector3(-100, transform.localPosition.y, transform.localPosition.z);
        }

    }

    public void Start_Levitate()
    {
        StartCoroutine(Levitate());
    }

    IEnumerator Levitate()
    {
        Animator anim = GetComponent<Animator>();
        // The Animator is disabled first, so it cannot overwrite the random pose set below.
        anim.enabled = false;

        // Includes this object's own transform as well as its descendants.
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform child in allChildren)
        {
            float xAngle = UnityEngine.Random.Range(-randomJointAmount, randomJointAmount);
            float yAngle = UnityEngine.Random.Range(-randomJointAmount, randomJointAmount);
            float zAngle = UnityEngine.Random.Range(-randomJointAmount, randomJointAmount);

            child.localEulerAngles = new Vector3(xAngle, yAngle, zAngle);
        }

        float lerpVal = 1;

        Vector3 rotateAngle = UnityEngine.Random.onUnitSphere ;

        // Rise speed between 0.5 and 2 units per second, applied once per fixed step.
        Vector3 heightVec = new Vector3(0, UnityEngine.Random.Range (0.5f,2f), 0);

        while (lerpVal > 0)
        {
            transform.localPosition += heightVec * Time.fixedDeltaTime;
            // Spins by the same random unit vector, in degrees, on every step.
            transform.localEulerAngles += rotateAngle;

            yield return new WaitForFixedUpdate();
        }


    }
}
