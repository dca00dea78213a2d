/*
 * Sets the AudioSource volume to the inverse of the distance to the Player-tagged object, clamped
 * to 0..1 by Lerp, times volume_multiplier. At distance 4 the volume is 0.25 times the multiplier.
 */
using UnityEngine;
using UnityEngine.Audio;
public class Light_audioSource : MonoBehaviour
{

    AudioSource asource;
    GameObject player;
    public float volume_multiplier;
    void Start()
    {
        asource = GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player");

    }

    void Update()
    {
        asource.volume = Mathf.Lerp(0f, 1f, 1f / Vector3.Distance(player.transform.position, transform.position)) * volume_multiplier;
    }
}
