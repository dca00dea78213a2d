/*
 * At start, sets a randomly chosen chase clip on the object's AudioSource; playback is not started
 * here.
 */
using UnityEngine;

public class TentacleChaseScript : MonoBehaviour {
    public AudioClip[] chaseClips;
    private AudioSource asource;

	// Use this for initialization
	void Start () {
        asource = GetComponent<AudioSource>();
        asource.clip = chaseClips[Mathf.FloorToInt(Random.Range(0.0f, chaseClips.Length))];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
