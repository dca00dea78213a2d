/*
 * Shows a running seconds:centiseconds timer and keeps a short history of past values, one per
 * physics step, whose length comes from Input_script.GetPastFrames. While recalling, the timer
 * stops and shows a stored value chosen by InitiateRecall until ExitRecall resumes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class introTimer : MonoBehaviour {

    Text textComp;

    [SerializeField]
    float seconds;

    Input_script camInputScript;

    int pastFrames;
    float[] pastTimes;

    bool recalling;


    void Start ()
    {
        textComp = GetComponent<Text>();
        textComp.fontSize = 199;
        textComp.raycastTarget = false;

        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        camInputScript.introTimerScript = this;

        ResetPastFrames();   
	}

    public void ResetPastFrames()
    {
        pastFrames = camInputScript.GetPastFrames();
        pastTimes = new float[pastFrames];

        for(int i = 0; i < pastFrames; i++)
        {
            pastTimes[i] = 0;
        }
    }

	void Update ()
    {
        if(!recalling)
            seconds += Time.deltaTime;

        int secondsPassed = (int) (seconds % 60);
        // Example: 75.37 seconds shows as 15:37, because % 60 drops the minutes.
        int centiSecondsPassed = (int)((seconds * 100) % 100);

        textComp.text = secondsPassed.ToString("00") + ":" + centiSecondsPassed.ToString("00");
    }

    private void FixedUpdate()
    {
        if(!recalling)
        {
            // The newest time goes in the last slot, then every slot moves one place toward index
            // 0. So [a, b, c] becomes [b, s, s], where s is the new time, and index 0 holds the
            // oldest.
            pastTimes[pastTimes.Length - 1] = seconds;

            for (int i = 0; i < pastTimes.Length - 1; i++)
            {
                pastTimes[i] = pastTimes[i + 1];
            }
        }
    }

    public void InitiateRecall(int frameNumber)
    {
        recalling = true;
        seconds = pastTimes[frameNumber];
    }


    public void ExitRecall()
    {
        recalling = false;
    }
}
