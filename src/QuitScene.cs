/*
 * Closes an overlay scene. Start hides the object tagged UI. SceneUnload shows it again and
 * refreshes its text and that of the Input_script and StartMenu_Cam found in the scene. It then
 * unloads the scene this object belongs to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitScene : MonoBehaviour
{
    private GameObject UI_object;

    // Use this for initialization
    private void Start()
    {
        // The object is kept in UI_object because FindGameObjectWithTag does not find inactive
        // objects, so it could not be looked up again once hidden.
        UI_object = GameObject.FindGameObjectWithTag("UI");
        if (UI_object != null)
        {
            UI_object.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void SceneUnload()
    {
        if (UI_object != null)
        {
            UI_object.SetActive(true);
            UI_script uiScript = UI_object.GetComponent<UI_script>();
            uiScript.LocalizeUIChildren();
        }


        Input_script inputScript = GameObject.FindObjectOfType<Input_script>();
        if (inputScript != null)
        {
            inputScript.Local_Global_string_localize();
        }

        StartMenu_Cam startMenuCam = GameObject.FindObjectOfType<StartMenu_Cam>();
        if (startMenuCam != null)
        {
            startMenuCam.MoveToExtraMenus_NoTransition(false);
        }

        SceneManager.UnloadScene(gameObject.scene);
    }
}
