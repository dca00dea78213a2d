// The start: plays the host's part for the start menu. It builds the menu's objects with the game's own classes,
// sets the fields the menu's scene sets, runs frames through the engine stand-in's player loop, presses the
// menu's buttons as a player would, and prints what the game did after each.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// BuildStartMenu fills these statics when the startMenu scene is built, and Main reads them
	/// after that, so they stay null until that builder has run.
	/// </summary>
	static startMenu_script menu;
	static StartMenu_Cam cam;
	static GameObject storySelector, loaderCanvas;
	static Button play, difficulty, loader, leaderboard, levelOne, back;
	static Text difficultyText;

	static void Main()
	{
		// A fresh save folder, so this run is the game's first run (unless the setting names one).
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
				Path.Combine(Path.GetTempPath(), "maruta-example-" + Guid.NewGuid().ToString("N")));
		Console.WriteLine("Save folder: " + Application.persistentDataPath);

		// The 1 is the startMenu scene's build index and BuildStartMenu is its builder; HK_level
		// below is registered without a builder.
		EngineHost.RegisterScene("startMenu", 1, BuildStartMenu);
		// The level the loader's button opens (its build index is the number the scene's button passes).
		EngineHost.RegisterScene("HK_level", 3);

		SceneManager.LoadScene("startMenu");
		// The prefs and the label are read only after these frames, so values the menu writes in
		// its first frames show up in the printout.
		EngineHost.Step(5);
		Console.WriteLine("\n-- Start menu opened (first run) --");
		Console.WriteLine("Screen: " + Screen.width + "x" + Screen.height);
		// PlayerPrefs returns 0, 0f or an empty string for a missing key, so on a first run a key
		// that nothing has written prints as 0 or "".
		foreach (string key in new[] { "deviceWidth", "deviceHeight", "joystick", "AutoEnabled", "lowPowerMode", "playStartIfZero", "DoorTerminal" })
			Console.WriteLine("PlayerPrefs " + key + " = " + PlayerPrefs.GetInt(key));
		foreach (string key in new[] { "BGM_volume", "orthoSize" })
			Console.WriteLine("PlayerPrefs " + key + " = " + PlayerPrefs.GetFloat(key));
		foreach (string key in new[] { "language", "name" })
			Console.WriteLine("PlayerPrefs " + key + " = \"" + PlayerPrefs.GetString(key) + "\"");
		Console.WriteLine("Difficulty label: " + difficultyText.text);

		// Pressing twice shows whether the pref and the label change with each press.
		Press("difficulty switch", difficulty);
		Console.WriteLine("PlayerPrefs easyModeZero_hardModeOne = " + PlayerPrefs.GetInt("easyModeZero_hardModeOne") + "; label: " + difficultyText.text);
		Press("difficulty switch", difficulty);
		Console.WriteLine("PlayerPrefs easyModeZero_hardModeOne = " + PlayerPrefs.GetInt("easyModeZero_hardModeOne") + "; label: " + difficultyText.text);

		// BuildStartMenu adds no listener to this button. Any effect of this press comes from
		// listeners the menu adds itself, and SocialScript shows the board only once authenticated
		// is true.
		Press("leaderboard", leaderboard);
		Console.WriteLine("Signed in: " + menu.GetComponent<SocialScript>().authenticated + "; leaderboard shown " + EngineHost.LeaderboardShown + " time(s)");

		Press("Play", play);
		Console.WriteLine("Story selector shown: " + storySelector.activeSelf + "; Play button shown: " + play.gameObject.activeSelf);

		Press("Back (in the story selector)", back);
		Console.WriteLine("Play button shown: " + play.gameObject.activeSelf);

		Press("level loader", loader);
		// The camera starts at (0, 20, -20) and the start view sits at (0, 12, -12), so the
		// printed position shows which view the camera has reached after one step.
		Console.WriteLine("Camera at " + cam.transform.position + " (start view); loader canvas shown: " + loaderCanvas.activeSelf);

		Press("level 1 (in the loader)", levelOne);
		// The loader's LEVEL 1 button passes 3, which is the build index registered for HK_level,
		// so the printed name shows whether that call switched scenes.
		Scene scene = SceneManager.GetActiveScene();
		Console.WriteLine("Scene loaded: \"" + scene.name + "\" (build index " + scene.buildIndex + ")");

		Console.WriteLine("\nScript errors: " + EngineHost.Exceptions.Count);
		foreach (Exception e in EngineHost.Exceptions)
			Console.WriteLine("  " + e.Message);
	}

	static void Press(string label, Button button)
	{
		Console.WriteLine("\n-- Press " + label + " --");
		// Invoke runs the listeners directly, and the single Step afterwards lets frame-driven
		// work started by them run before anything is printed.
		button.onClick.Invoke();
		EngineHost.Step();
	}

	/// <summary>
	/// Each element gets a RectTransform, and SetParent with false keeps its local placement under
	/// the parent.
	/// </summary>
	static T UI<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		// GetComponent comes first, so a T that already exists on the object (RectTransform
		// itself) is returned instead of being added a second time.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static Button MakeButton(string name, Transform parent)
	{
		Button b = UI<Button>(name, parent);
		// This Text carries the button's own name. The difficulty label is a separate child Text,
		// which BuildStartMenu creates.
		b.gameObject.AddComponent<Text>().text = name;
		return b;
	}

	// What the startMenu scene holds: camera and its views, the canvases, the buttons, and the menu object.
	static void BuildStartMenu()
	{
		GameObject camObj = new GameObject("Main Camera");
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		camObj.transform.position = new Vector3(0, 20, -20);
		cam = camObj.AddComponent<StartMenu_Cam>();
		cam.startView = new GameObject("StartView").transform;
		cam.startView.position = new Vector3(0, 12, -12);
		cam.extraMenusView = new GameObject("ExtraMenusView").transform;
		cam.fileContentView = new GameObject("FileContentView").transform;

		Transform canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas)).transform;
		storySelector = UI<Canvas>("StorySelectorCanvas", canvas).gameObject;
		// Both canvases start hidden, so only the Play and loader presses make them visible.
		storySelector.SetActive(false);
		GameObject setName = UI<Canvas>("SetNameCanvas", canvas).gameObject;
		loaderCanvas = UI<Canvas>("LoaderCanvas", canvas).gameObject;
		loaderCanvas.SetActive(false);
		play = MakeButton("PLAY", canvas);
		difficulty = MakeButton("DIFFICULTY", canvas);
		difficultyText = UI<Text>("DifficultyText", difficulty.transform);
		loader = MakeButton("LEVEL LOADER", canvas);
		leaderboard = MakeButton("LEADERBOARD", canvas);
		levelOne = MakeButton("LEVEL 1", loaderCanvas.transform);
		back = MakeButton("BACK", storySelector.transform);
		Button[] unlockables = { MakeButton("EDIT LEVEL", canvas), MakeButton("ENDLESS", canvas) };
		// These two buttons are marked unlockable and given to the menu as
		// unlockable_features_buttons, but they have no listener.
		foreach (Button b in unlockables)
			b.gameObject.AddComponent<UI_text_localization>().unlockables = true;

		GameObject menuObj = new GameObject("StartMenu");
		menu = menuObj.AddComponent<startMenu_script>();
		menuObj.AddComponent<SocialScript>();
		menu.MainCanvas = canvas.gameObject;
		menu.StorySelectorCanvas = storySelector;
		menu.SetNameCanvas = setName;
		menu.LoaderCanvas = loaderCanvas;
		// Only these four objects make up the main canvas set; the unlockable buttons and the info
		// button stay outside it.
		menu.mainCanvas_objects = new[] { play.gameObject, difficulty.gameObject, loader.gameObject, leaderboard.gameObject };
		menu.levelLoaderCanvas_objects = new[] { levelOne.gameObject };
		menu.leaderboardButton = leaderboard.gameObject;
		menu.diff_text_obj = difficultyText.gameObject;
		menu.infoButton_rect = UI<Image>("InfoButton", canvas).GetComponent<RectTransform>();
		menu.unlockable_features_buttons = unlockables;

		// The buttons' listeners, as the scene wires them.
		play.onClick.AddListener(menu.PressPlayButton);
		difficulty.onClick.AddListener(menu.SwitchDifficulty);
		back.onClick.AddListener(menu.BackToStart);
		loader.onClick.AddListener(menu.PressLoaderButton);
		// A lambda is used because LoadHK takes the build index as an argument; 3 matches
		// HK_level.
		levelOne.onClick.AddListener(() => menu.LoadHK(3));
	}
}
