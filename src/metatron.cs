/*
 * Animates one point of a line figure. Start collects the sibling objects whose names contain
 * "dot" and picks random world positions near the screen centre. It also picks a target on a
 * circle around the centre, or the centre itself when distance is zero. Outside callers then drive
 * it with a 0–1 value: MoveDotsToEnd slides it from startPos to endPos, DrawDotsToOthers draws
 * spokes to the collected dots, and MoveAround orbits it and moves startPos to wherever it stops.
 * The zero-distance point also pulses its child sprite every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class metatron : MonoBehaviour
{
    private List<GameObject> dots = new List<GameObject> ();
    public Camera cam;
    public float distance;
    public float angle;

    private LineRenderer lr;
    private Vector3 rotatePos ;
    private Vector3 startPos ;
    private Vector3 endPos;
    private Vector3 randomMovingDist ;
    private float rotateDistance ;
    private float speedMagnitude = 100;

    private SpriteRenderer sr;

    void Start ()
    {
        for(int i = 0;i < transform.parent.childCount; i++)
        {
            if(transform.parent.GetChild (i).gameObject.name.Contains("dot"))
            {
                dots.Add (transform.parent.GetChild (i).gameObject);
            }
        }

        // Both random points fall in the middle 40% of the screen on each axis and are projected
        // 10 units in front of the camera.
        startPos = cam.ScreenToWorldPoint (new Vector3 (UnityEngine.Random.Range (Screen.width * 0.3f,Screen.width * 0.7f),
                                                                UnityEngine.Random.Range (Screen.height* 0.3f, Screen.height * 0.7f),10));

        rotatePos = cam.ScreenToWorldPoint (new Vector3 (UnityEngine.Random.Range (Screen.width * 0.3f,Screen.width * 0.7f),
                                                               UnityEngine.Random.Range (Screen.height* 0.3f, Screen.height * 0.7f),10));

        rotateDistance = Vector3.Distance (startPos, rotatePos);

        // Scales the inspector distance from a 400-pixel-wide layout to the real width; for
        // example, 50 on an 800-pixel screen becomes 100. Zero stays zero and keeps marking the
        // centre point.
        distance *= ((float) Screen.width / 400);

        // Random orbit axis for MoveAround, no longer than the gap between the two random points.
        randomMovingDist = UnityEngine.Random.insideUnitSphere * rotateDistance;


        if (distance == 0) // the final point
        {
            startPos =  cam.ScreenToWorldPoint ( new Vector3 (Screen.width/2, Screen.height/2, 10));
            endPos =    cam.ScreenToWorldPoint ( new Vector3 (Screen.width/2, Screen.height/2, 10));
            randomMovingDist = Vector3.zero;

            // The sprite is fetched only in this branch, and Update reads it only when distance is
            // zero.
            sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
        else
        {
            // endPos lies distance pixels from the screen centre, angle degrees counter-clockwise
            // from the right; for example, angle 90 puts it straight above the centre.
            float camAngleX = Mathf.Cos (Mathf.Deg2Rad * angle) * distance + (Screen.width / 2);
            float camAngleY = Mathf.Sin (Mathf.Deg2Rad * angle) * distance + (Screen.height / 2);
            endPos = cam.ScreenToWorldPoint (new Vector3 (camAngleX,  camAngleY, 10));
        }

        lr = GetComponent<LineRenderer> ();
        // Two vertices per dot, one here and one towards the dot, so the strip goes out and back
        // and draws one spoke per dot.
        lr.SetVertexCount (dots.Count * 2);
    }

    void Update ()
    {
        if(distance == 0)
        {
            transform.GetChild(0).transform.LookAt(cam.transform);


            // The sine swings the grey between 0.25 and 0.55, and below it swings the scale
            // between 3.5 and 5.5.
            float changedGray = Mathf.Sin (Time.time * 10) * 0.15f + 0.4f;
            sr.color = new Color(changedGray, changedGray, changedGray);

            float changedScale = Mathf.Sin (Time.time * 10) * 1f + 4.5f;
            transform.GetChild(0).transform.localScale = new Vector3(changedScale, changedScale, 1);
        }
    }

    public void MoveDotsToEnd (float lerpValue)
    {
        transform.position = Vector3.Lerp (startPos, endPos, lerpValue);
    }

    public void DrawDotsToOthers (float lerpValue)
    {
        for (int i = 0; i < dots.Count; i++)
        {
            lr.SetPosition (2 * i, transform.position);

            // Below 0.9, each spoke has a 70% chance per call of reaching lerpValue of the way to
            // its dot and otherwise collapses to a point, so the spokes flicker. From 0.9 every
            // spoke is drawn.
            if (UnityEngine.Random.Range (0f, 1f) > 0.3f && lerpValue < 0.9f)
                lr.SetPosition (2 * i + 1, Vector3.Lerp (transform.position, dots[i].transform.position, lerpValue));
            else
                lr.SetPosition (2 * i + 1, transform.position);

            //make it a full cone
            if (lerpValue >= 0.9f)
                lr.SetPosition (2 * i + 1, Vector3.Lerp (transform.position, dots[i].transform.position, lerpValue));
        }

        // Line alpha follows lerpValue, from transparent at 0 to opaque at 1.
        Color changeColor = new Color (1,1,1,lerpValue);
        lr.SetColors (changeColor, changeColor);
    }

    public void MoveAround()
    {
        //moving
        transform.RotateAround (rotatePos, randomMovingDist, Time.deltaTime * speedMagnitude);


        startPos = transform.position; //makes the prev. positions old to leave a mark

    }

}
