/*
 * Plays ambience by crossfading two audio sources. When the playing source enters its last
 * repeatBufferTime seconds, the other source starts and the two volumes drift toward each other
 * every frame. StopAmbience halts both sources until StartAmbience restarts source A from the
 * beginning.
 */
using UnityEngine;

public class Ambience_B : MonoBehaviour {
	public AudioSource asourceA;
	public AudioSource asourceB;
	float volume = 0.15f;
	bool playAmbience = true;
	float repeatBufferTime = 8f;

	// Use this for initialization
	public void Start () {
		if (gameObject.scene.buildIndex == 51) {
			volume = 0.5f;	
		}

		if (gameObject.scene.buildIndex == 50) {
			volume = 1f;
			repeatBufferTime = 2.5f;
		}

		asourceA.volume = volume;
		asourceB.volume = 0f;

		asourceA.time = 0f;
		asourceA.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		if (playAmbience) {
			if (asourceA.isPlaying) {
				// With a 60-second clip and the default 8-second buffer, B starts once A passes 52
				// seconds.
				if (asourceA.time > asourceA.clip.length - repeatBufferTime) {
					if (!asourceB.isPlaying) {
						asourceB.Play();
					}
					// Lerp by Time.deltaTime closes a fraction of the remaining gap each frame,
					// about 1.7 percent at 60 frames per second, so the fade eases out rather than
					// lasting a fixed time.
					asourceA.volume = Mathf.Lerp(asourceA.volume, 0, Time.deltaTime);
					asourceB.volume = Mathf.Lerp(asourceB.volume, volume, Time.deltaTime);				
				}
			}
			
			if (asourceB.isPlaying) {
				if (asourceB.time > asourceB.clip.length - repeatBufferTime) {
					if (!asourceA.isPlaying) {
						asourceA.Play();
					}
					asourceA.volume = Mathf.Lerp(asourceA.volume, volume, Time.deltaTime);
					asourceB.volume = Mathf.Lerp(asourceB.volume, 0, Time.deltaTime);
				}
			}
		}
	}
	
	public void StopAmbience() {
		asourceA.volume = 0;
		asourceB.volume = 0;
		asourceA.Stop();
		asourceB.Stop();
		playAmbience = false;
	}
	
	public void StartAmbience() {
		asourceA.volume = volume;
		asourceA.time = 0f;
		asourceA.Play();
		asourceB.Stop();
		playAmbience = true;
	}
}
