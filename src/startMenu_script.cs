/*
 * Runs the start menu. Awake applies first-run defaults and screen resolution from PlayerPrefs,
 * wires the leaderboard button and adjusts the layout on Android. Start restores audio volume,
 * time scale and the player name. Public methods called by UI buttons switch between the main,
 * story-selector, name and loader canvases, load scenes, change difficulty, erase saves and slide
 * the menu panel. Update keeps the difficulty label in step with the saved setting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startMenu_script : MonoBehaviour {
	
	private float z;
	public GameObject MainCanvas;
	public GameObject StorySelectorCanvas;
	public GameObject SetNameCanvas;
	public GameObject LoaderCanvas;
	public GameObject introScreenbot;
	public GameObject conveyor_obj;
	public GameObject glowing_letter_obj;

	public GameObject[] mainCanvas_objects;
	public GameObject[] levelLoaderCanvas_objects;

	public GameObject leaderboardButton;
	private Button leaderboardButton_comp;

	private SocialScript socialScript;

	public void Awake()	{
		// Runs only when deviceResSet is missing or not 1, which happens on first launch and again
		// after PlayerPrefs.DeleteAll. It records the native screen size so later runs can resize
		// from the original value.
		if (PlayerPrefs.GetInt("deviceResSet") != 1) {
			PlayerPrefs.SetInt("deviceResSet", 1);
			PlayerPrefs.SetInt("deviceWidth", Screen.width);
			PlayerPrefs.SetInt("deviceHeight", Screen.height);
			PlayerPrefs.SetInt("joystick", 0);
			PlayerPrefs.SetFloat("BGM_volume", 0.3f);

			if (SystemInfo.deviceModel.Contains("iPad"))
			{
				PlayerPrefs.SetFloat("orthoSize", 12f);
			}
			else
			{
				PlayerPrefs.SetFloat("orthoSize", 8f);
			}

			PlayerPrefs.SetInt("AutoEnabled", 1);
		}

		if(PlayerPrefs.GetString("language") == string.Empty) {
			PlayerPrefs.SetString("language", "EN");
		}

        // Reads the flag before Start sets it to 1, so this run sees the stored value and later
        // menu loads see 1.
        if (PlayerPrefs.GetInt("lowPowerMode") == 1) lowPowerMode = true;
        else lowPowerMode = false;

        // Stored widths over 1800 are halved on both axes, for example 2048×1536 becomes 1024×768
        // fullscreen. Smaller screens keep their recorded size.
        if (PlayerPrefs.GetInt("deviceWidth") > 1800) {
            float ratio = (float)PlayerPrefs.GetInt("deviceWidth") / (float)PlayerPrefs.GetInt("deviceHeight");
            int w = PlayerPrefs.GetInt("deviceWidth") / 2, h = PlayerPrefs.GetInt("deviceHeight") / 2;
            Screen.SetResolution(w, h, true);
        } else {
            int w = PlayerPrefs.GetInt("deviceWidth"), h = PlayerPrefs.GetInt("deviceHeight");
            Screen.SetResolution(w, h, true);
        }

        socialScript = GetComponent<SocialScript>();
		leaderboardButton_comp = leaderboardButton.GetComponent<Button>();
		// Needs a SocialScript on this same object, or the listener cannot be added.
		leaderboardButton_comp.onClick.AddListener(socialScript.ShowLeaderboardMenuPopup);

		if(Application.platform == RuntimePlatform.Android){
			leaderboardButton.SetActive(false);
			// With the leaderboard button hidden, the info button is moved into a fixed position.
			infoButton_rect.anchoredPosition = new Vector2(162.7f, 49f);
		}

		diff_text_comp = diff_text_obj.GetComponent<Text> ();
		// Both keys are reset to 0 on every menu load.
		PlayerPrefs.SetInt("playStartIfZero", 0);

		cam_script = FindObjectOfType<StartMenu_Cam>();
		PlayerPrefs.SetInt("DoorTerminal", 0);
	}

	// Use this for initialization
	void Start () {
		// Volume is stored inverted, so a missing key (0) means full volume.
		AudioListener.volume = 1f - PlayerPrefs.GetFloat("VolumeReverse");
		// Resets the time scale so a scene left paused does not carry a frozen time scale into the
		// menu.
		Time.timeScale = 1f;

		if (PlayerPrefs.GetString ("name").Length == 0) {
			PlayerPrefs.SetString("name", "UNKNOWN");
		}
		if (PlayerPrefs.GetInt ("Game_Completed") == 0) {
			// Both branches only refresh the localized text on the first two unlockable buttons.
			Unlock_Level_And_Endless(false);
		} else {
			Unlock_Level_And_Endless(true);
		}
        PlayerPrefs.SetInt("lowPowerMode", 1);
    }

	private Text diff_text_comp;
	public GameObject debugSliders, diff_text_obj;
	// Update is called once per frame
	void Update () {
		// A missing key reads as 0, so the label shows NORMAL until the player switches.
		if (PlayerPrefs.GetInt ("easyModeZero_hardModeOne") == 1) {
			diff_text_comp.text = "HARD";
		} else {
			diff_text_comp.text = "NORMAL";
		}
	}

	public RectTransform infoButton_rect;
	
	public void PressPlayButton(){
		StorySelectorCanvas.SetActive (true);
		SetNameCanvas.SetActive (false);
			
		foreach (GameObject obj in mainCanvas_objects) {
			obj.SetActive (false);
		}
	}
	
	public void EditLevel() {
		SceneManager.LoadScene (4);
	}
	public void InfiniteLevel() {
		SceneManager.LoadScene ("Scenes/Infinite");
	}
	
	public void PressLoaderButton() {
		cam_script.MoveToStart(false);
		LoaderCanvas.SetActive (true);
		SetNameCanvas.SetActive (false);
		foreach (GameObject obj in mainCanvas_objects) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in levelLoaderCanvas_objects) {
			obj.SetActive (true);
		}
	}

	public void BackToStart() {
		foreach (GameObject obj in mainCanvas_objects) {
			obj.SetActive (true);
		}
		foreach (GameObject obj in levelLoaderCanvas_objects) {
			obj.SetActive (false);
		}
	}
	
	public void EraseMemory() {
		// After wiping all keys, each tape button is re-initialized so it reflects the cleared
		// data straight away. First-run defaults return only when Awake runs again.
		PlayerPrefs.DeleteAll ();
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("TapeButton")) {
			obj.GetComponent<collectible_script>().Init();
		}
	}

	public void SwitchDifficulty() {
		// Toggles between 0 and 1; a missing key counts as 0 and becomes 1.
		PlayerPrefs.SetInt ("easyModeZero_hardModeOne", 1 - PlayerPrefs.GetInt ("easyModeZero_hardModeOne"));
	}

	public void OpenTutorialVideo() {
		Application.OpenURL ("https://youtu.be/uaJtgtDDJkk");
	}

	public void LoadHK(int sceneNum) {
		SceneManager.LoadScene(sceneNum);
	}


    #region Menu Panel
    public GameObject panelObj;

    public void MoveMenuPanel() {
        // Stops every coroutine on this behaviour, so a new click replaces a slide that is still
        // running.
        StopAllCoroutines();
        StartCoroutine(MoveMenuPanel_Coroutine());
    }
    private bool menuPanelSet;
    IEnumerator MoveMenuPanel_Coroutine() {
        RectTransform rect = panelObj.GetComponent<RectTransform>();
        float xDest = 0f;
        // 232.5 is the midpoint between the two resting positions, 0 and 465, so the panel heads
        // for whichever end it is farther from.
        if (rect.anchoredPosition.x > 232.5f) {
            xDest = 0f;
        } else {
            xDest = 465f;
        }
        // About 51 fixed steps. Each step lerps from the current x with factor 2t, so the motion
        // eases in and reaches the destination once t passes 0.5, about 26 steps in.
        for (float t = 0f; t <= 1f; t += 0.02f) {
            rect.anchoredPosition = new Vector2(Mathf.Lerp(rect.anchoredPosition.x, xDest, t*2), -250f);
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }
    #endregion

    private bool onMain = true;
    private StartMenu_Cam cam_script;

    public void Load_Rubik() {
        // Build indices 48 and 50 must stay the Rubik and ending scenes in the build settings.
        SceneManager.LoadScene(48);
    }
    public void Load_Ending() {
		SceneManager.LoadScene(50);
	}

    public UnityEngine.UI.Button[] unlockable_features_buttons;

    public void Unlock_Level_And_Endless(bool gameCompleted) {
        // Requires at least two buttons in the array, each with a UI_text_localization component.
        unlockable_features_buttons[0].GetComponent<UI_text_localization>().SetStringToLanguage();
        unlockable_features_buttons[1].GetComponent<UI_text_localization>().SetStringToLanguage();
        return;
    }
    private bool lowPowerMode;
}
