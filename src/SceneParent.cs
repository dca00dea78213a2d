/*
 * Keeps a sliding window of additive scenes named split_N loaded around the checkpoint stored as
 * combinedLoadPoint. Awake loads the window at once. ActivateSceneObj later starts a coroutine
 * that loads the new window and unloads the scenes outside it. It waits for both steps to finish,
 * then refreshes the camera's audio sources and object arrays and the player's floors. A separate
 * path unloads fixed splits before the boss. Each coroutine sets audioSources_updated false on the
 * camera input script when it starts and true after its refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneParent : MonoBehaviour
{
    int checkpointNumber;
    public Input_script cam_input_script;
    public CubeMover playerScript;
    GameObject cameraObj;
    Input_script input_script;

    private void Awake()
    {
        cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
        input_script = cameraObj.GetComponent<Input_script>();
        input_script.audioSources_updated = false;

        LoadScene_StartUp();
    }
    void Start()
    {

    }

	// Update is called once per frame
	void Update()
    {
    }

    void LoadScene_StartUp()
	{
        checkpointNumber = PlayerPrefs.GetInt("combinedLoadPoint");
        // Checkpoint n loads split_(n-1), split_n and split_(n+1); at 0 there is no previous
        // split, so only split_0 and split_1 load.
        if(checkpointNumber > 0)
        {
            SceneManager.LoadScene("split_"+(checkpointNumber - 1).ToString(), LoadSceneMode.Additive);
        }
        SceneManager.LoadScene("split_"+(checkpointNumber).ToString(), LoadSceneMode.Additive);
        SceneManager.LoadScene("split_" + (checkpointNumber + 1).ToString(), LoadSceneMode.Additive);


        print("is current scene loaded? - " + SceneManager.GetSceneByName("split_"+(checkpointNumber).ToString()).isLoaded + " : " + Time.timeSinceLevelLoad);

    }



    IEnumerator LoadScene_Async()
    {
        // Waits to the end of the frame before reading the checkpoint and changing scenes.
        yield return new WaitForEndOfFrame();
        input_script.audioSources_updated = false;
        checkpointNumber = PlayerPrefs.GetInt("combinedLoadPoint");
        // Scans split_0 to split_29: checkpoint 5, for example, keeps or loads 4, 5 and 6 and
        // unloads any other split that is loaded.
        for(int i = 0; i < 30; i++)
        {
            if(Mathf.Abs(i - checkpointNumber) <= 1)
            {
                if(!SceneManager.GetSceneByName("split_"+i.ToString()).isLoaded)
                {
                    SceneManager.LoadSceneAsync("split_"+i.ToString(), LoadSceneMode.Additive);
                }
            }
            else if(SceneManager.GetSceneByName("split_"+i.ToString()).isLoaded)
            {
                SceneManager.UnloadSceneAsync("split_"+i.ToString());
            }
        }

        bool prevSplitLoaded, currentSplitLoaded, nextSplitLoaded;
        // At checkpoint 0 there is no previous split, so that check counts as met.
        prevSplitLoaded = checkpointNumber == 0 || SceneManager.GetSceneByName("split_" + (checkpointNumber - 1).ToString()).isLoaded;
        currentSplitLoaded = SceneManager.GetSceneByName("split_" + (checkpointNumber).ToString()).isLoaded;
        nextSplitLoaded = SceneManager.GetSceneByName("split_" + (checkpointNumber + 1).ToString()).isLoaded;
        // Async loads finish over later frames, so this checks once per frame until all three
        // window scenes report loaded.
        while(!prevSplitLoaded || !currentSplitLoaded || !nextSplitLoaded)
        {
            yield return new WaitForEndOfFrame();
            prevSplitLoaded = checkpointNumber == 0 || SceneManager.GetSceneByName("split_" + (checkpointNumber - 1).ToString()).isLoaded;
            currentSplitLoaded = SceneManager.GetSceneByName("split_" + (checkpointNumber).ToString()).isLoaded;
            nextSplitLoaded = SceneManager.GetSceneByName("split_" + (checkpointNumber + 1).ToString()).isLoaded;
        }

        bool allUnloaded = false;
        // Then waits until every split outside the window reports unloaded; the flag is reset to
        // true on each pass, and the first loaded split found sets it false.
        while(!allUnloaded)
        {
            allUnloaded = true;
            for(int i=0;i<30;i++)
            {
                if(Mathf.Abs(i - checkpointNumber) > 1)
                {
                    if(SceneManager.GetSceneByName("split_" + i.ToString()).isLoaded)
                    {
                        allUnloaded = false;
                        break;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }

        // The refresh calls run only after both waits, so they see the final set of scenes.
        input_script.audioSources_updated = true;
        cam_input_script.SetAudioSources();
        cam_input_script.UpdateObjectArrays();
        playerScript.SetFloors();
        yield return null;
    }

    public void ActivateSceneObj()
    {
        print("IS THIS RUNNING AT START UP?");
        StartCoroutine(LoadScene_Async());
    }


    public void StartDeactivateBeforeBoss()
    {
        StartCoroutine(DeactiveScenes_BeforeBoss());
    }

    IEnumerator DeactiveScenes_BeforeBoss()
    {
        input_script.audioSources_updated = false;
        bool allUnloaded = false;

        // These unloads are synchronous; the loop below waits until split_27 and split_29 both
        // report unloaded.
        if(SceneManager.GetSceneByName("split_26").isLoaded){SceneManager.UnloadScene("split_26");}
        if(SceneManager.GetSceneByName("split_27").isLoaded){SceneManager.UnloadScene("split_27");}
        if(SceneManager.GetSceneByName("split_29").isLoaded){SceneManager.UnloadScene("split_29");}
        while(!allUnloaded)
        {
            print("unloading for BOSS");
            if(SceneManager.GetSceneByName("split_27").isLoaded || SceneManager.GetSceneByName("split_29").isLoaded)
            {
                allUnloaded = false;
            }
            else{allUnloaded=true;}
            yield return new WaitForEndOfFrame();
        }

        // Here the refresh runs while audioSources_updated is still false, and the flag becomes
        // true only after the player floors are set.
        cam_input_script.SetAudioSources();
        cam_input_script.UpdateObjectArrays();
        playerScript.SetFloors();
        input_script.audioSources_updated = true;

        yield return null;
    }
}
