/*
 * Hides its children on load and reveals them when the player enters the trigger, while fading out
 * the other audio sources in the scene. Awake gives each animator a random playback speed before
 * hiding the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clapper_group_script : MonoBehaviour {
    GameObject[] children;

    void Awake () {
        children = new GameObject[transform.childCount];

        // Speeds are set while the children are still active, because GetComponentsInChildren
        // skips inactive objects by default and would find none after hiding.
        Animator[] a_group = GetComponentsInChildren<Animator>();
        foreach (Animator a in a_group)
        {
            a.speed = Random.Range(0.8f, 1.3f);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }
        foreach (GameObject c in children)
        {
            c.SetActive(false);
        }
    }

    void Update () {
		
	}

    void OnTriggerEnter  (Collider col) {
        if (col.gameObject.tag == "Player")
        {
            StartCoroutine(VolumeDecrease());

            foreach (GameObject c in children)
            {
                c.SetActive(true);
                // For each revealed child, the first animator found is disabled.
                c.GetComponentInChildren<Animator>().enabled = false;
            }
        }
    }

    IEnumerator VolumeDecrease ()
    {
        // The list of sources is taken once, when the fade starts; sources whose object names
        // contain Dance, Typing or Clap are left alone.
        AudioSource[] all_audioSources = FindObjectsOfType<AudioSource>();
        bool audible;
        do
        {
            audible = false;
            foreach (AudioSource a in all_audioSources)
            {
                if (!a.gameObject.name.Contains("Dance") && !a.gameObject.name.Contains("Typing") && !a.gameObject.name.Contains("Clap"))
                {
                    // Volume drops by the frame time, so a source at full volume fades out in
                    // about one second; the loop ends once no matched source is above 0.
                    a.volume -= Time.deltaTime;
                    audible |= a.volume > 0f;
                }
            }
            yield return new WaitForEndOfFrame();
        } while (audible);
    }
}
