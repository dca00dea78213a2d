/*
 * Plays a random footstep clip every footsteps_time seconds from Start until StopFootSteps ends
 * the loop.
 */
using UnityEngine;
using System.Collections;

public class Trainyard_Footsteps : MonoBehaviour {

    public float footsteps_time;
    public AudioClip[] footstep_clips;
    AudioSource asource;
    

	// Use this for initialization
	void Start () {
        asource = GetComponent<AudioSource>();
        StartCoroutine(PlayFootsteps());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator PlayFootsteps()
    {
        bool truth = true;
        while (truth)
        {
            // Random.Range with ints excludes the upper bound, so any index in footstep_clips can
            // be picked. Each clip restarts from time zero.
            asource.clip = footstep_clips[Random.Range(0, footstep_clips.Length)];
            asource.time = 0;
            asource.Play();
            yield return new WaitForSeconds(footsteps_time);
        }
    }

    public void StopFootSteps()
    {
        // This ends the loop but does not stop a clip that is already playing.
        StopAllCoroutines();
    }

}
