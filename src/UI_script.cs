/*
 * The in-level UI canvas (tagged "UI"). It knows its level number, pauses and unpauses the game,
 * shows the dot indicator, refreshes its children's localized texts, and when the level ends
 * records the results that PausePanel_script, Achievements and LevelPanel_script read.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_script : MonoBehaviour {

	public bool paused;
	public GameObject pausePanel;
	public Image[] dots = new Image[0];

	CubeMover player_script;
	bool detectedInLevel;

	// Level N is build index N + 1 (levelLoader.LoadLevelNumber). Read from the scene so children
	// such as PausePanel_script get it in their Awake whatever the Awake order.
	public int level {
		get { return gameObject.scene.buildIndex - 1; }
	}

	void Start () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			player_script = player.GetComponent<CubeMover>();
		}
	}

	void Update () {
		if (player_script != null && player_script.detected) {
			detectedInLevel = true;
		}
	}

	public void Pause_Game() {
		paused = true;
		Time.timeScale = 0;
		if (pausePanel != null) {
			pausePanel.SetActive(true);
		}
		foreach (Pause_Opacity p in FindObjectsOfType<Pause_Opacity>()) {
			p.Set_PauseColor();
		}
	}

	public void UnPause_Game() {
		paused = false;
		Time.timeScale = 1;
		if (pausePanel != null) {
			pausePanel.SetActive(false);
		}
		foreach (Pause_Opacity p in FindObjectsOfType<Pause_Opacity>()) {
			p.Set_UnPauseColor();
		}
	}

	// Shows the first dotCount dots, the first litDots of them lit; (0, 0) hides them all.
	public void ChangeDotIndicator(int litDots, int dotCount) {
		for (int i = 0; i < dots.Length; i++) {
			dots[i].enabled = i < dotCount;
			dots[i].color = i < litDots ? Color.white : new Color(1f, 1f, 1f, 0.3f);
		}
	}

	public void LocalizeUIChildren() {
		foreach (UI_text_localization child in GetComponentsInChildren<UI_text_localization>(true)) {
			child.SetStringToLanguage();
		}
	}

	public void EndLevel() {
		string n = level.ToString();
		float time = player_script != null ? player_script.playerTimer : 0f;

		// best time: 0 means no record yet (LevelPanel_script shows "---")
		string recordKey = "personalRecord_" + n;
		float record = PlayerPrefs.GetFloat(recordKey);
		if (time > 0 && (record == 0 || time < record)) {
			PlayerPrefs.SetFloat(recordKey, time);
		}

		PlayerPrefs.SetInt("escaped_level" + n, 1);
		if (!detectedInLevel) {
			PlayerPrefs.SetInt("undetected" + n, 1);
		}
		if (level >= 1 && level <= Level_Times.time_floats.Length && time > 0 && time < Level_Times.time_floats[level - 1]) {
			PlayerPrefs.SetInt("less_than" + n, 1);
		}
		if (PlayerPrefs.GetInt("easyModeZero_hardModeOne") == 1) {
			PlayerPrefs.SetInt("escaped_level_hardmode" + n, 1);
		}
	}
}
