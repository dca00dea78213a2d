/*
 * A button that prepares the game for a demo. It marks files 1 to 20 as not found, resets the
 * combined load point, selects level 3 and opens the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DemoReset : MonoBehaviour {
    public Text text;
    public Button button;

	// Use this for initialization
	void Start () {
        button.onClick.AddListener(Reset_for_Demo);		
	}

    void Update() {
        

    }

    void Reset_for_Demo() {
        SetAllData_As_UnFound();

        PlayerPrefs.SetInt("combinedLoadPoint", 0);
        // Door_loading_script reads this value as the build index to load once its zoom ends.
        PlayerPrefs.SetInt("SelectedLevel", 3);

        text.text = "READY FOR DEMO!";
        SceneManager.LoadScene("loadingScreen");
    }

    void SetAllData_As_UnFound() {
        for (int i = 0; i < 20; i++) {
            string infoKey = "fileFolder_" + (i + 1);
            PlayerPrefs.SetInt(infoKey, 0);
        }
    }

}
