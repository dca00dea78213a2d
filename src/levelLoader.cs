/*
 * Buttons on the menu call these methods to start a level through the loading screen, wipe all
 * saved data or set the saved unlock flags for every level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelLoader : MonoBehaviour {
	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadLevelNumber(int num) {
        // Stores the scene number as one more than the button's number: num 0 is saved as 1.
        int actualSceneNum = num + 1;

        PlayerPrefs.SetInt("SelectedLevel", actualSceneNum);
		SceneManager.LoadScene("loadingScreen");
	}

	public void DeleteSaves() {
		PlayerPrefs.DeleteAll ();
	}
    public void UnlockEverything() {
        PlayerPrefs.SetInt("loadPoint_high", 100);
        // Sets the flags fileFolder_0 to fileFolder_29.
        for (int i = 0; i < 30; i++) {
            string key = "fileFolder_" + i.ToString();
            PlayerPrefs.SetInt(key, 1);
        }
        PlayerPrefs.SetInt("Game_Completed", 1);
    }
}
