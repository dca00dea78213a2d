/*
 * When Switch_to_postImpact is called, swaps the clip on this object's AudioSource for postImpact,
 * turns looping off, and plays it once from the start.
 */
using UnityEngine;

public class Graveyard_headclick : MonoBehaviour
{
    AudioSource asource;
    public AudioClip postImpact;
    // Use this for initialization
    void Start()
    {
        asource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Switch_to_postImpact()
	{
        asource.loop = false;
        asource.clip = postImpact;
        asource.time = 0;
        asource.Play();
    }
}
