/*
 * Keeps the ambience playing without gaps by starting two sources in turn. Once the playing source
 * passes 36 seconds and the other is silent, the other starts from its beginning. The current
 * positions of both are copied into ambienceTimes every frame.
 */
using UnityEngine;

public class DreamAudioScript : MonoBehaviour {
    public AudioSource[] ambiences;
    public float[] ambienceTimes = new float[2];

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Loop half the clip, so half starts when other's at 36 seconds.  Total clip length 73 s exact
        if (ambiences[0].isPlaying && ambiences[0].time > 36 && !ambiences[1].isPlaying) {
            ambiences[1].Play();
        }
        if(ambiences[1].isPlaying && ambiences[1].time > 36 && !ambiences[0].isPlaying) {
            ambiences[0].Play();
        }

        ambienceTimes[0] = ambiences[0].time;
        ambienceTimes[1] = ambiences[1].time;
    }


}
