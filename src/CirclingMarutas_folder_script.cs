/*
 * Arranges the children in a ring and spins the ring about its y axis. It keeps a fixed-length
 * history of its rotation so Input_script can rewind it. Start places the children and registers
 * this object with the main camera's Input_script. FixedUpdate records rotations until
 * InitiateRecall freezes the ring on a recorded frame; ExitRecall resumes spinning and recording.
 */
using UnityEngine;

public class CirclingMarutas_folder_script : MonoBehaviour {
    bool recalling;
    Input_script camInputScript;
    int pastFrames;
    Vector3[] pastAngles;
    float spinSpeed = 28f;

    void Start()
    {
        // calculate new positions relative to parent gameobject
        float iterValue_x = (Mathf.PI * 2) / (transform.childCount);
        float baseDistFromParent = 3.0f;

        // Children sit at equal angles on a ring of radius 3 at height 0.25, each turned 90
        // degrees past its angle. With 4 children the angles are 0, 90, 180 and 270 degrees, and
        // the first child sits at (0, 0.25, 3).
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(
                Mathf.Sin(iterValue_x * i) * baseDistFromParent,
                0.25f,
                Mathf.Cos(iterValue_x * i) * baseDistFromParent
                );
            transform.GetChild(i).localEulerAngles = new Vector3(
                0f,
                (iterValue_x * i) * Mathf.Rad2Deg + 90f,
                0f
                );
        }

        // register this object in the Input_script
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        camInputScript.circling_marutas_script = this;

        ResetPastFrames();
    }

    public void ResetPastFrames()
    {
        // The history length comes from Input_script. InitiateRecall indexes this array, so its
        // frameNumber must stay below this length. Slots that are still zero give a zero rotation
        // if recalled before they are filled.
        pastFrames = camInputScript.GetPastFrames();
        pastAngles = new Vector3[pastFrames];
        for (int i = 0; i < pastFrames; i++)
        {
            pastAngles[i] = Vector3.zero;
        }
    }

    void Update()
    {
        if (!recalling)
        {
            // Spins 28 degrees per second of scaled time.
            transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y + spinSpeed * Time.deltaTime, 0f);
        }
    }

    private void FixedUpdate()
    {
        if (!recalling)
        {
            // add to queue
            pastAngles[pastAngles.Length - 1] = transform.localEulerAngles;
            // The newest rotation goes into the last slot, and older entries shift toward index 0,
            // dropping the oldest one; index 0 holds the oldest frame kept.
            for (int i = 0; i < pastAngles.Length - 1; i++)
            {
                pastAngles[i] = pastAngles[i + 1];
            }
        }
    }

    public void InitiateRecall(int frameNumber)
    {
        // Recalling stops both spinning and recording until ExitRecall.
        recalling = true;
        transform.localEulerAngles = pastAngles[frameNumber];
    }

    public void ExitRecall()
    {
        recalling = false;
    }

}
