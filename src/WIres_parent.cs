/*
 * Drives a shared, repeating power cycle for a group of wires, along with the hum that goes with
 * it. Each frame, Update advances wireTime, maps it to powerLevel, and starts, stops, pauses or
 * re-seeks the AudioSource to match. WireScript components on child objects read wireTime and
 * powerLevel from here. FixedUpdate records wireTime and the audio position into a history sized
 * by the camera's Input_script, and InitiateRecall jumps both back to one frame of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WIres_parent : MonoBehaviour
{
    GameObject player;
    public bool playerKilled = false;
    const float staticLineRange = 0.5f;
    const float dangerousPowerLevel = 0.95f;
    public float powerLevel;
    //Audio
    AudioSource asource;
    float soundThresh;
    bool synced = false;
    bool paused = false;
    float audioPos;
    // recall variables
    int pastFrames;
    float[] pastWireTime;
    float[] pastAudioPositions;
    float destWireTime;
    float destAudioPosition;
    bool recalling;
    float recallFrameCount;
    public float wireIncrement, wireTime;
    Input_script camInputScript;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        asource = GetComponent<AudioSource>();
        ResetPastFrames();

    }

    public void ResetPastFrames()
    {
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        recallFrameCount = camInputScript.GetRecallFrameCount();
        pastFrames = camInputScript.GetPastFrames();
        pastWireTime = new float[pastFrames];
        pastAudioPositions = new float[pastFrames];

        wireIncrement = 0;
        // wireIncrement was just zeroed, so every slot starts at wireTime 0 and audio position 0.
        for (int i = 0; i < pastFrames; i++)
        {
            pastWireTime[i] = wireIncrement;
            pastAudioPositions[i] = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!playerKilled)
        {
            // Half the frame time, so a full 2π cycle takes about 12.6 seconds. A kill makes the
            // increment 0, which freezes the cycle where it is.
            wireIncrement = Time.deltaTime / 2;
        }
        else
        {
            wireIncrement = 0;
        }
        wireTime += wireIncrement;
        if (wireTime > Mathf.PI * 2)
            wireTime = 0;
        // Inside this window the level is 1 - cos(wireTime): about 1.71 at both edges and 2 at π,
        // so it stays above dangerousPowerLevel for the whole window, about 3.1 seconds.
        if (wireTime > Mathf.PI * 3 / 4 && wireTime < Mathf.PI * 5 / 4)
        {
            //watch out!!! will make noise
            powerLevel = Mathf.Sin(wireTime - Mathf.PI / 2) + 1;
        }
        // Before the window the curve is 0.25(1 - cos t), which reaches only about 0.43. After the
        // window it is -0.25 cos t, falling from about 0.18 to -0.25 at 2π.
        if (wireTime <= Mathf.PI * 3 / 4)
            powerLevel = Mathf.Sin(wireTime - Mathf.PI / 2) * 0.25f + 0.25f;
        if (wireTime >= Mathf.PI * 5 / 4)
            powerLevel = Mathf.Sin(wireTime - Mathf.PI / 2) * 0.25f;

        // synced limits the seek to 4.43 s to once per danger window; it clears as soon as the
        // level drops back.
        if (powerLevel > dangerousPowerLevel && synced == false)
        {
            asource.time = 4.43f;
            synced = true;
        }
        if (powerLevel <= dangerousPowerLevel)
            synced = false;

        if (powerLevel > 0.007f)
        {
            // A paused source reports isPlaying false, so on resume it restarts at 0 here, and the
            // paused branch below then seeks back to audioPos. That order matters.
            if (asource.isPlaying == false)
            {
                asource.time = 0;
                asource.Play();
            }
            if (paused)
            {
                asource.time = audioPos;
                paused = false;
            }
        }
        else
        {
            asource.time = 0;
            asource.Stop();
        }
        if (Time.timeScale == 0)
        {
            asource.Pause();
            paused = true;
            audioPos = asource.time;
        }
    }

    void FixedUpdate()
    {
        // The newest sample goes in the last slot, then everything shifts toward index 0, so index
        // 0 holds the oldest frame.
        pastWireTime[pastWireTime.Length - 1] = wireTime;
        pastAudioPositions[pastAudioPositions.Length - 1] = asource.time;
        for (int i = 0; i < pastWireTime.Length - 1; i++)
        {
            pastWireTime[i] = pastWireTime[i + 1];
            pastAudioPositions[i] = pastAudioPositions[i + 1];
        }
    }

    public void InitiateRecall(int frameNum)
    {
        if (gameObject.activeInHierarchy)
        {
            recalling = true;
            wireTime = pastWireTime[frameNum];
            asource.time = pastAudioPositions[frameNum];
        }
    }

    IEnumerator Recall()
    {

        recalling = true;
        destWireTime = pastWireTime[0];
        destAudioPosition = pastAudioPositions[0];
        for (float i = 0; i < recallFrameCount; i++)
        {
            wireTime = Mathf.Lerp(wireTime, destWireTime, i / recallFrameCount);
            asource.time = Mathf.Lerp(asource.time, destAudioPosition, i / recallFrameCount);
            yield return new WaitForFixedUpdate();
        }
        wireTime = destWireTime;
        asource.time = destAudioPosition;
        yield return new WaitForSeconds(0.1f);
        recalling = false;
    }


    public void ExitRecall()
    {
        recalling = false;
    }
}
