/*
 * Tests the start menu, the difficulty records, story and level loading, the unlockable Endless
 * mode, the leaderboard sign-in, and the buttons that open outside pages. LoadMenu registers and
 * loads a "startMenu" scene whose builder makes every object the menu scripts read, wires the
 * button listeners to startMenu_script, and hands all of those objects back in a Menu. Tests then
 * invoke buttons and check the PlayerPrefs, the active objects, the loaded scene, and what
 * EngineHost recorded for URLs opened and leaderboard views. The two trailing tests build their
 * scripts alone, without the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 1 (start menu), 4 (leaderboard) and 9 (credits and outside links).
public class StartMenuTests : World
{
	// The start menu's objects, as its scene holds them.
	class Menu
	{
		/// <summary>
		/// Holds the references the tests check. The builder fills it when the scene loads, so its
		/// fields are unset before LoadScene and a step.
		/// </summary>
		public startMenu_script menu;
		public StartMenu_Cam cam;
		public GameObject storySelector, setName, loader, loaderPanel, playButtonObj, splashHide;
		public Button play, difficulty, loaderButton, leaderboard, hk;
		public Button[] unlockables;
		public Text difficultyText, title;
		public Transform startView;
	}

	static Button MakeButton(string name, Transform parent)
	{
		// The Text sits on the button object itself, where the unlockable checks read it with
		// GetComponent.
		Button b = MakeUI<Button>(name, parent);
		b.gameObject.AddComponent<Text>();
		return b;
	}

	// Registers the "startMenu" scene and loads it; hkScene is the build index its level-loader button loads.
	static Menu LoadMenu(int hkScene = 7)
	{
		Menu m = new Menu();
		// The scene is built at build index 1. Calling LoadMenu again re-registers the scene and
		// rebuilds every object, which is how later visits are tested.
		EngineHost.RegisterScene("startMenu", 1, () =>
		{
			m.cam = Make<StartMenu_Cam>("Main Camera");
			m.cam.tag = "MainCamera";
			m.cam.transform.position = new Vector3(0, 10, -10);
			m.startView = new GameObject("StartView").transform;
			m.startView.position = new Vector3(5, 2, 3);
			m.cam.startView = m.startView;
			m.cam.extraMenusView = new GameObject("ExtraView").transform;
			m.cam.fileContentView = new GameObject("FileView").transform;

			Transform canvas = MakeUI<Canvas>("MainCanvas").transform;
			m.storySelector = MakeUI<Canvas>("StorySelectorCanvas", canvas).gameObject;
			// The story selector, loader canvas and loader panel start inactive, so the tests can
			// see the buttons switch them on.
			m.storySelector.SetActive(false);
			m.setName = MakeUI<Canvas>("SetNameCanvas", canvas).gameObject;
			m.loader = MakeUI<Canvas>("LoaderCanvas", canvas).gameObject;
			m.loader.SetActive(false);
			m.loaderPanel = MakeUI<Image>("LoaderPanel", canvas).gameObject;
			m.loaderPanel.SetActive(false);
			m.play = MakeButton("Play", canvas);
			m.playButtonObj = m.play.gameObject;
			m.difficulty = MakeButton("Difficulty", canvas);
			m.difficultyText = MakeUI<Text>("DifficultyText", m.difficulty.transform);
			m.loaderButton = MakeButton("LevelLoader", canvas);
			m.leaderboard = MakeButton("Leaderboard", canvas);
			// The HK button sits under the loader canvas, so it belongs to the level loader view.
			m.hk = MakeButton("HK", m.loader.transform);
			m.unlockables = new Button[] { MakeButton("Edit", canvas), MakeButton("Endless", canvas) };
			foreach (Button b in m.unlockables)
				b.gameObject.AddComponent<UI_text_localization>().unlockables = true;

			m.title = MakeUI<Text>("Title", canvas);
			// The title's word file has three lines, which the title flickers through after
			// showing its fixed name.
			m.title.gameObject.AddComponent<title_script>().titleString = new TextAsset("FIRST\nSECOND\nTHIRD");

			TheLabel_startmenu splash = MakeUI<TheLabel_startmenu>("Splash", canvas);
			splash.splashbutton = MakeButton("SplashButton", splash.transform);
			splash.loadingWheel = MakeUI<Image>("Wheel", splash.transform).GetComponent<RectTransform>();
			splash.splashHide = splash.gameObject;
			m.splashHide = splash.gameObject;
			splash.splashBG = MakeUI<Image>("SplashBG", splash.transform);
			splash.splashWheel = splash.loadingWheel.GetComponent<Image>();
			splash.dots = new Image[5];
			for (int i = 0; i < 5; i++)
				splash.dots[i] = MakeUI<Image>("Dot" + i, splash.transform);

			GameObject menuObj = new GameObject("StartMenu");
			m.menu = menuObj.AddComponent<startMenu_script>();
			menuObj.AddComponent<SocialScript>();
			m.menu.MainCanvas = canvas.gameObject;
			m.menu.StorySelectorCanvas = m.storySelector;
			m.menu.SetNameCanvas = m.setName;
			m.menu.LoaderCanvas = m.loader;
			// The play and loader buttons are the main-canvas objects the menu hides, which is why
			// pressing Play clears playButtonObj.
			m.menu.mainCanvas_objects = new GameObject[] { m.play.gameObject, m.loaderButton.gameObject };
			m.menu.levelLoaderCanvas_objects = new GameObject[] { m.loaderPanel };
			m.menu.leaderboardButton = m.leaderboard.gameObject;
			m.menu.diff_text_obj = m.difficultyText.gameObject;
			m.menu.infoButton_rect = MakeUI<Image>("Info", canvas).GetComponent<RectTransform>();
			m.menu.unlockable_features_buttons = m.unlockables;

			// The buttons' persistent listeners.
			m.play.onClick.AddListener(m.menu.PressPlayButton);
			m.difficulty.onClick.AddListener(m.menu.SwitchDifficulty);
			m.loaderButton.onClick.AddListener(m.menu.PressLoaderButton);
			// The lambda captures hkScene, so the button loads whichever build index the test
			// passed in.
			m.hk.onClick.AddListener(() => m.menu.LoadHK(hkScene));
			m.unlockables[1].onClick.AddListener(m.menu.InfiniteLevel);
		});
		SceneManager.LoadScene("startMenu");
		// One step lets the menu scripts run their start-up, including first-run defaults, before
		// any test reads them.
		EngineHost.Step();
		return m;
	}

	[Fact]
	public void FirstRunSetsDefaultsAndALaterRunKeepsTheSettings()
	{
		Menu m = LoadMenu();

		// On a first run, the stored device size is 1920x1080 while Screen.width ends at 960, half
		// the stored width.
		Assert.Equal(1920, PlayerPrefs.GetInt("deviceWidth"));
		Assert.Equal(1080, PlayerPrefs.GetInt("deviceHeight"));
		Assert.Equal(960, Screen.width);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("BGM_volume"));
		Assert.Equal(8f, PlayerPrefs.GetFloat("orthoSize"));
		Assert.Equal(0, PlayerPrefs.GetInt("joystick"));
		Assert.Equal(1, PlayerPrefs.GetInt("AutoEnabled"));
		Assert.Equal("EN", PlayerPrefs.GetString("language"));
		Assert.Equal("UNKNOWN", PlayerPrefs.GetString("name"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("NORMAL", m.difficultyText.text);
		// The title starts with the menu's own name; the file's words appear only after stepping.
		Assert.Equal("THE ANOMALY", m.title.text);
		Assert.All(m.unlockables, b => Assert.Equal("- - - -", b.GetComponent<Text>().text));
		Assert.All(m.unlockables, b => Assert.False(b.interactable));

		// The title flickers through the file's words; the splash closes by itself after 7 seconds.
		EngineHost.Step(10);
		Assert.Contains(m.title.text, new[] { "FIRST", "SECOND", "THIRD" });
		EngineHost.Step(300);
		// Counted at 50 steps a second, as the other step counts here are, 310 steps fall short of
		// 7 seconds and 410 pass them.
		Assert.True(m.splashHide.activeSelf);
		EngineHost.Step(100);
		Assert.False(m.splashHide.activeSelf);

		// The player's own settings survive the next visit; the splash is not shown again.
		PlayerPrefs.SetFloat("BGM_volume", 0f);
		// Together with the BGM volume of 0, these non-default values must survive the next
		// LoadMenu without being reset.
		PlayerPrefs.SetString("language", "FR");
		PlayerPrefs.SetFloat("VolumeReverse", 1f);
		m = LoadMenu();
		Assert.Equal(0f, PlayerPrefs.GetFloat("BGM_volume"));
		Assert.Equal("FR", PlayerPrefs.GetString("language"));
		// A saved VolumeReverse of 1 mutes the listener when the menu loads.
		Assert.Equal(0f, AudioListener.volume);
		EngineHost.Step(50);
		// On a later run the splash hides itself, even after only 50 steps.
		Assert.False(m.splashHide.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DifficultySwitchFlipsHardModeAndTheRecordsShown()
	{
		Menu m = LoadMenu();
		StartMenu_Time record = MakeUI<StartMenu_Time>("Record");
		record.gameObject.AddComponent<Text>();
		record.levelNumText = MakeUI<Text>("LevelNum");
		record.levelNumText.text = "3";
		record.escaped_img = MakeUI<Image>("Escaped");
		record.undetected_img = MakeUI<Image>("Undetected");
		record.hacking_img = MakeUI<Image>("Hacking");
		// A hard-mode record of 100 seconds for level 3, the level named in levelNumText.
		PlayerPrefs.SetFloat("zone_3_time_hard", 100f);

		m.difficulty.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("easyModeZero_hardModeOne"));
		Assert.Equal("HARD", m.difficultyText.text);
		record.UpdateTimeRecordText();
		// 100 seconds is shown as 1:40:00, that is 1 minute, 40 seconds and 00 hundredths,
		// followed by more text.
		Assert.StartsWith("1:40:00 - ", record.GetComponent<Text>().text);

		m.difficulty.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("easyModeZero_hardModeOne"));
		Assert.Equal("NORMAL", m.difficultyText.text);
		record.UpdateTimeRecordText();
		// Back in normal mode, level 3 has no normal record, so a blank time is shown.
		Assert.Equal("--:--:--", record.GetComponent<Text>().text);
	}

	[Fact]
	public void PlayShowsStorySelectorAndLevelLoaderLoadsTheLevel()
	{
		// HK_level is registered at index 7, the index LoadMenu(7) wires into the HK button.
		EngineHost.RegisterScene("HK_level", 7);
		Menu m = LoadMenu(7);

		m.play.onClick.Invoke();
		Assert.True(m.storySelector.activeSelf);
		Assert.False(m.setName.activeSelf);
		Assert.False(m.playButtonObj.activeSelf);

		m.loaderButton.onClick.Invoke();
		// The loader button moves the camera to the start view position.
		Assert.Equal(m.startView.position, m.cam.transform.position);
		Assert.True(m.loader.activeSelf);
		Assert.True(m.loaderPanel.activeSelf);

		m.hk.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal("HK_level", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Jobs 1 and 25: once the game is completed, the Endless button loads the endless mode by its scene path.
	[Fact]
	public void CompletedGamesEndlessButtonLoadsTheEndlessMode()
	{
		// A completed game unlocks the Endless button when the menu loads.
		PlayerPrefs.SetInt("Game_Completed", 1);
		EngineHost.RegisterScene("Infinite", 5);
		Menu m = LoadMenu();
		Assert.True(m.unlockables[1].interactable);

		m.unlockables[1].onClick.Invoke();
		EngineHost.Step();
		Assert.Equal("Infinite", SceneManager.GetActiveScene().name);
		// The Endless scene is reached at index 5, the index it was registered with.
		Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
	}

	// Job 4.
	[Fact]
	public void LeaderboardButtonSignsInThenShowsTheLeaderboard()
	{
		Menu m = LoadMenu();

		// A failed sign-in shows no leaderboard; the second click signs in and shows it exactly
		// once.
		EngineHost.SignInSucceeds = false;
		m.leaderboard.onClick.Invoke();
		Assert.Equal(0, EngineHost.LeaderboardShown);

		EngineHost.SignInSucceeds = true;
		m.leaderboard.onClick.Invoke();
		Assert.Equal(1, EngineHost.LeaderboardShown);
		Assert.True(m.menu.GetComponent<SocialScript>().authenticated);
	}

	// Job 9.
	[Fact]
	public void CreditsAndSupportButtonsOpenTheirAddresses()
	{
		Menu m = LoadMenu();
		StarMenu_Credits credits = Make<StarMenu_Credits>();
		Credits_Page_script page = Make<Credits_Page_script>();
		Button support = MakeUI<Button>("Support");
		support.gameObject.AddComponent<Support_Button>();
		// The step lets Support_Button wire its own click listener, since the test adds none.
		EngineHost.Step();

		credits.OpenHomepage();
		credits.OpenInstagram();
		page.OpenWebsite();
		support.onClick.Invoke();
		m.menu.OpenTutorialVideo();

		// The order of the opened URLs matches the order of the calls above.
		Assert.Equal(new[] {
			"http://norvonix.example/",
			"https://www.instagram.com/norvonixgames/",
			"http://game-studio.example/",
			"mailto:support@norvonix.example?Subject=[Maruta_Support]",
			"https://youtu.be/uaJtgtDDJkk" }, EngineHost.OpenedUrls);
	}

	// Job 9: SeeTutorial's on-screen button (20, 20, 200 x 60 from the top left) opens its page when clicked.
	[Fact]
	public void SeeTutorialOpensItsPageOnAClickOnItsButton()
	{
		Make<SeeTutorial>();
		// The button spans x 20 to 220 and y 20 to 80 from the top, so a click 50 from the top at
		// x 300 misses it, and one at x 100 hits it.
		Click(new Vector3(300, Screen.height - 50, 0));
		Assert.Empty(EngineHost.OpenedUrls);
		Click(new Vector3(100, Screen.height - 50, 0));
		Assert.Single(EngineHost.OpenedUrls);
	}

	static void Click(Vector3 position)
	{
		// Sets button 0 on one step and no button on the next, so both a press and a release reach
		// the script.
		EngineHost.SetMouse(position, 0);
		EngineHost.Step();
		EngineHost.SetMouse(position);
		EngineHost.Step();
	}
}
