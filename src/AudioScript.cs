/*
 * Drives a scene's sound effects from AudioSources on fixed child indices of this object. Start
 * caches those sources and starts the ambience loop at a random offset with a volume fade-in. When
 * a checkpoint above 0 is stored, it also fades the tagged background music toward the saved
 * volume. Update watches the player's alive flag to swap the ambience for the death sound once,
 * and Reset undoes that swap for the next attempt. The remaining public methods let other scripts
 * trigger one-shot sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    AudioSource typing;
    AudioSource ambience;
    AudioSource death;
    AudioSource fileCollected;
    AudioSource finishedRing;
    AudioSource songLoop;

    CubeMover playerScript;

    AudioSource BGM_Source;

    AudioSource gridGameSound;

    bool deathPlayed;

    float songLoopTimer;

    AudioSource mA;
    AudioSource mB;
    AudioSource mC;
    AudioSource mD;

    List<GameObject> activeChilren = new List<GameObject>();
    int mirrorSoundNum = 1;

    public AudioSource miniGameComplete;


    void Awake()
    {
    }

    void Start()
    {
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
        // Children are picked by their position in the hierarchy, so reordering this object's
        // children changes which sound each field plays; indices 3 and 4 are not read here.
        typing = transform.GetChild(0).gameObject.GetComponent<AudioSource>();
        ambience = transform.GetChild(1).gameObject.GetComponent<AudioSource>();
        // A random start point means the ambience does not begin at the same place on every load.
        ambience.time = Random.Range(0,ambience.clip.length);
        ambience.loop = true;
        StartCoroutine(DeathFadeIn());
        ambience.Play();

        death = transform.GetChild(2).gameObject.GetComponent<AudioSource>();


        fileCollected = transform.GetChild(5).GetComponent<AudioSource>();
        finishedRing =  transform.GetChild(6).GetComponent<AudioSource>();

        mA = transform.GetChild(7).GetComponent<AudioSource>();
        mB = transform.GetChild(8).GetComponent<AudioSource>();
        mC = transform.GetChild(9).GetComponent<AudioSource>();
        mD = transform.GetChild(10).GetComponent<AudioSource>();


        gridGameSound = transform.GetChild(11).GetComponent<AudioSource>();



        if(GameObject.FindGameObjectWithTag("BGM") != null)
        {
            BGM_Source = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();

            if(PlayerPrefs.GetInt("combinedLoadPoint") > 0)
            {
                StartCoroutine(BGM_volume_fade());
            }
        }
    }

    public IEnumerator BGM_volume_fade()
    {
        if(BGM_Source != null)
        {
            for(float timer = 0; timer <= 1; timer += .01f)
            {
                // Each step lerps from the current volume while t rises by 0.01 per fixed update,
                // so the approach speeds up and ends at or very near the saved BGM_volume as t
                // reaches 1.
                BGM_Source.volume = Mathf.Lerp(BGM_Source.volume, PlayerPrefs.GetFloat("BGM_volume"),timer);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    public void ActivateChildren()
    {
        foreach(GameObject child in activeChilren)
        {
            child.SetActive(true);
        }
    }

    public void Reset()
    {
        // Clearing deathPlayed lets Update play the death sound again on the next death.
        deathPlayed = false;
        ambience.loop = true;
        ambience.Play();
        death.Stop();
        death.time = 0;
    }

    void Update()
    {
        if(!playerScript.alive)
        {
            // The flag stops death.Play from restarting the clip on every frame while the player
            // stays dead.
            if(!deathPlayed)
            {
                death.Play();
                ambience.Stop();
                deathPlayed = true;
            }
        }
    }


    public void PlayTyping()
    {
        typing.time = 0;
        typing.Play();
    }

    IEnumerator DeathFadeIn()
    {
        ambience.volume = 0;

        // Raises the volume by 0.1 per fixed timestep, so the fade lasts roughly ten physics
        // steps.
        for(float timer = 0; timer <= 1; timer += 0.1f)
        {
            ambience.volume = timer;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        yield return null;
    }


    public void PlayFileCollected()
    {
        fileCollected.Play();
    }
    public void PlayFinishedRingSound()
    {
        finishedRing.Play();
    }

    public void PlayMirrorSound()
    {
        // Cycles through the four mirror sources: successive calls play mA, mB, mC, mD, then wrap
        // back to mA.
        switch(mirrorSoundNum)
        {
            case(1):
            mA.Play();
            break;
            case(2):
            mB.Play();
            break;
            case(3):
            mC.Play();
            break;
            case(4):
            mD.Play();
            break;
        }

        mirrorSoundNum ++;
        if(mirrorSoundNum == 5){mirrorSoundNum = 1;}
    }

    public AudioSource Return_GridGame_Asource()
    {
        return gridGameSound;
    }

    public void Play_MinigameComplete()
    {
        miniGameComplete.Play();
    }
}
