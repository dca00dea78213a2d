/*
 * Runs a scripted playground sequence. Awake hides the vines, the tree and the maruta folders,
 * caches the light, camera and audio, starts the ambience and launches Detect_State. That
 * coroutine waits until every Limb_Jerking_script reports Get_ShakeIt true. It then applies state
 * 1 and state 2 a second apart and starts the backToReality timer. TriggerState applies one of
 * four visual and audio setups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Playground_WholeScript : MonoBehaviour 
{
    public int state;
    GrowVinesOnMesh[] VineChildren;
    SwingScript[] swingScripts; 
    public GameObject growingTree;
    public GameObject[] floorVines;
    FloorVines[] floorVine_scripts;
    Light playgroundLighting;
    Camera mainCam_comp;
    public GameObject[] normal_playgroundMarutas;
    public GameObject circlingMarutas_folder;
    public GameObject runningMarutas_folder;

    Limb_Jerking_script[] limb_jerking_scripts;
    public AudioSource impact_asource;

    public GameObject bgm;
    public GameObject audioFolder;
    AudioScript audioScript;
    public AudioSource[] ambiences;
    GameObject player;
    backToReality btr_script;
    
    void Awake()
    {
        // Components are collected before their objects are deactivated, because
        // GetComponentsInChildren skips inactive children by default.
        VineChildren = GetComponentsInChildren<GrowVinesOnMesh>();
        swingScripts = GetComponentsInChildren<SwingScript>();
        limb_jerking_scripts = GetComponentsInChildren<Limb_Jerking_script>();

        foreach (GrowVinesOnMesh script in VineChildren)
        {
            script.gameObject.SetActive(false);
        }
        growingTree.SetActive(false);
        


        floorVine_scripts = GetComponentsInChildren<FloorVines>();
        foreach(FloorVines script in floorVine_scripts)
        {
            script.gameObject.SetActive(false);
        }
        playgroundLighting = GetComponentInChildren<Light>();
        mainCam_comp = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        runningMarutas_folder.SetActive(false);
        circlingMarutas_folder.SetActive(false);


        // The coroutine starts before the audio fields are assigned. Its first wait lets Awake
        // finish before it touches audioFolder.
        StartCoroutine(Detect_State());

        bgm = GameObject.FindGameObjectWithTag("BGM");
        audioFolder = GameObject.FindGameObjectWithTag("AudioFolder");
        audioScript = audioFolder.GetComponent<AudioScript>();

        // ambiences needs at least two entries, because Update reads index 1.
        ambiences[0].Play();

        player = GameObject.FindGameObjectWithTag("Player");
        btr_script = GetComponent<backToReality>();
    }


    void Update()
    {
        // Each source starts the other once it passes 36 seconds while the other is idle, so the
        // two overlap near each clip's end.
        if (ambiences[0].isPlaying == true && ambiences[0].time > 36.0f && ambiences[1].isPlaying == false)
            ambiences[1].Play();

        if (ambiences[1].isPlaying == true && ambiences[1].time > 36.0f && ambiences[0].isPlaying == false)
            ambiences[0].Play();
    }

    IEnumerator Detect_State()
    {
        yield return new WaitForEndOfFrame();
        //Each limb has a script and all of the scripts decide whether this coroutine should change the stage state or 
        //not.
        //If 
        //All limbs have their bool flags set to be TRUE, then the state switch happens.

        if(PlayerPrefs.GetInt("combinedLoadPoint") == 0)
        {
            // When combinedLoadPoint is 0, which is also the default for a missing key, the shared
            // audio folder stays off until state 4 turns it back on.
            audioFolder.SetActive(false);

        }

        bool jittery_marutas_unlocked = false;
        // The check repeats every half real second. One limb that is not yet shaking breaks the
        // scan with the flag false, so all limbs must report true in the same pass.
        while (jittery_marutas_unlocked == false)
        {
            foreach (Limb_Jerking_script limb in limb_jerking_scripts)
            {
                if (limb.Get_ShakeIt() == true)
                    jittery_marutas_unlocked = true;
                else
                {
                    jittery_marutas_unlocked = false;
                    break;
                }
            }
            yield return new WaitForSecondsRealtime(0.5f);
        }

        
        yield return new WaitForSecondsRealtime(1.0f);
        TriggerState(1);
        yield return new WaitForSecondsRealtime(1.0f);
        TriggerState(2);
        // The seven-second timer on backToReality matches the wait before the background turns
        // black.
        btr_script.timerCount = 7.0f;
        btr_script.StartTimerBackToReality();
        yield return new WaitForSecondsRealtime(7.0f);
        mainCam_comp.backgroundColor = Color.black;
    }

    void TriggerState(int stateNum_arg)
    {
        if (stateNum_arg == 1)
        {
            playgroundLighting.intensity = 0.0f;
            foreach (GameObject maruta in normal_playgroundMarutas)
            {
                maruta.SetActive(false);
            }
            // A near clip of 800 hides almost everything close to the camera, blanking the view
            // while the light is off.
            mainCam_comp.nearClipPlane = 800.0f;
        }

        if (stateNum_arg == 2)
        {
            // State 2 restores near clip 5 and swaps the calm scene for red light, grown vines,
            // stopped swings and an impact sound.
            mainCam_comp.nearClipPlane = 5.0f;
            foreach(GrowVinesOnMesh script in VineChildren)
            {
                script.gameObject.SetActive(true);
            }
            foreach(SwingScript script in swingScripts)
            {
                script.range = 0.0f;
                script.StopSound();
            }
            impact_asource.Play();
            growingTree.SetActive(true);
            foreach(FloorVines script in floorVine_scripts)
            {
                script.gameObject.SetActive(true);
                script.StartGrowing();
            }
            playgroundLighting.color = Color.red;
            playgroundLighting.intensity = 2.5f;
            mainCam_comp.backgroundColor = Color.red;
        }

        if(stateNum_arg == 3)
        {
            // State 3 blanks the view again the way state 1 does and hides all the growth.
            playgroundLighting.intensity = 0.0f;

            foreach(GrowVinesOnMesh script in VineChildren)
            {
                script.gameObject.SetActive(false);
            }
            growingTree.SetActive(false);
            foreach (FloorVines script in floorVine_scripts)
            {
                script.gameObject.SetActive(false);
            }
            mainCam_comp.nearClipPlane = 800.0f;

            circlingMarutas_folder.SetActive(false);

            

        }

        // State 4 restores the normal view and shows the running folder. It reactivates the shared
        // audio and restarts the BGM clip from the beginning, then stops this scene's ambiences.
        if(stateNum_arg == 4)
        {
            playgroundLighting.intensity = 1.0f;
            mainCam_comp.nearClipPlane = 5.0f;
            mainCam_comp.backgroundColor = Color.black;
            runningMarutas_folder.SetActive(true);
            circlingMarutas_folder.SetActive(false);
            circlingMarutas_folder.transform.localPosition = new Vector3(40.5f, 0.0f, -1.0f);

            audioFolder.SetActive(true);
            audioScript.ActivateChildren();
            audioFolder.GetComponent<Ambience_B>().Start();
            StartCoroutine(audioScript.BGM_volume_fade());
            if(bgm != null)
                bgm.GetComponent<AudioSource>().time = 0.0f;

            foreach(AudioSource source in ambiences)
            {
                source.Stop();
            }
        }
    }
}
