/*
 * Holds developer tools. On load it shows the current physics setting and fetches a remote page.
 * If the reply contains "y", then for the next ten seconds a touch with more than three fingers
 * reveals the debug buttons. The public methods, wired to those buttons, reset or fake PlayerPrefs
 * save data and switch the physics timestep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Debug_Setting_Buttons : MonoBehaviour {

    // Recieve from Editor
    public GameObject[] debugButtons;
    public Text physicsText;

    bool ServerDebug;
    bool IsDeveloper;

    // Use this for initialization
    void Awake() {
        Display_PhysicsSetting();

        StartCoroutine(CheckDebug_Server());
    }

    IEnumerator CheckDebug_Server() {
        WWW www = new WWW("http://debug-server.example/debug.html");
        yield return www;

        string serverText = www.text;
        // A "y" anywhere in the reply is enough to open the window.
        if (!serverText.Contains("y")) {
            yield break;
        }


        // Enable terrain editor and reset stuff if three finger touch
        float timer = 0;
        while (timer < 10) {
            // More than three touches means four or more fingers.
            if (Input.touchCount > 3) {
                foreach (GameObject go in debugButtons) {
                    go.SetActive(true);
                }
            }
            timer += Time.unscaledDeltaTime;
            // Each step waits one frame and adds a frame's real time, so the window stays ten seconds
            // even while timeScale is 0.
            yield return null;
        }




    }

    // Delete Scores & Unlocked Data
    public void DeleteSaves() {
        PlayerPrefs.DeleteAll();
        // The language is written back right after DeleteAll, so localized text lookups still find
        // a language code.
        PlayerPrefs.SetString("language", "EN");

        startMenu_script startMenu = FindObjectOfType<startMenu_script>();
        if (startMenu != null) {
            // Recover rump only button
            startMenu.Unlock_Level_And_Endless(false);
        }
        
    }
    public void Give40Points() {
        PlayerPrefs.SetInt("surveyPoints", 40);
    }

    public void UnlockAllLevels() {

        PlayerPrefs.SetInt("loadPoint_high", 100);

        for(int i=0; i < 30; i++) {
            string s = "fileFolder_" + i;
            PlayerPrefs.SetInt(s, 1);
        }
        PlayerPrefs.SetInt("Game_Completed", 1);

        startMenu_script startMenu = FindObjectOfType<startMenu_script>();
        if(startMenu != null) {
            startMenu.Unlock_Level_And_Endless(true);
        }

    }
    void Display_PhysicsSetting() {
        if (physicsText != null) {
            // Values 0 and 1 are checked separately, so any other stored value leaves the label
            // unchanged.
            if (PlayerPrefs.GetInt("HighPhysics") == 0) {
                physicsText.text = "PHY: LO";
            }
            if (PlayerPrefs.GetInt("HighPhysics") == 1) {
                physicsText.text = "PHY: HI";
            }
        }
    }

    // Attach to button
    public void Set_PhysicsSetting() {
        if (PlayerPrefs.GetInt("HighPhysics") == 0) {
            PlayerPrefs.SetInt("HighPhysics", 1);
            // HI halves the fixed timestep, about 0.0167 seconds instead of 0.0333, so physics
            // runs twice as many steps per second. The change applies at once, but only the flag
            // is saved.
            Time.fixedDeltaTime = 0.0166666675f;
        }
        else {
            PlayerPrefs.SetInt("HighPhysics", 0);
            Time.fixedDeltaTime = 0.033333335f;
        }
        Display_PhysicsSetting();
    }


}
