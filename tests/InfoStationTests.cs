/*
 * Runs the start menu scene and the info terminal scene, added on top of it, from registered
 * builders that fill this class's fields as each scene loads. The first test then drives the
 * station through its tabs, a found file, a locked file and the Fire3 exit. The second presses a
 * tab mid-opening. The third checks the narration seek slider on its own, with no scene loaded.
 * Fields are only valid after the scenes load and at least one step has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 6: info station and story-file terminal — tabs, files found or locked, story text, narration seek bar.
public class InfoStationTests : World
{
	/// <summary>
	/// Set by BuildInfoTerminal; null until the InfoTerminal scene has loaded.
	/// </summary>
	InfoStation_Canvas_script station;
	Data_infoTerminal terminal;
	/// <summary>
	/// Set by BuildStartMenu, so the start menu scene must load before anything reads it.
	/// </summary>
	StartMenu_Cam menuCam;
	/// <summary>
	/// The twenty file buttons, in the order they are added under the data files.
	/// </summary>
	Button[] files = new Button[20];

	// The start menu's camera, with the views it moves between.
	void BuildStartMenu()
	{
		// The EventSystem gives Select in Press a current selection to work with.
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener)) { tag = "MainCamera" };
		menuCam = cam.AddComponent<StartMenu_Cam>();
		menuCam.startView = new GameObject("StartView").transform;
		menuCam.extraMenusView = new GameObject("ExtraView").transform;
		menuCam.fileContentView = new GameObject("FileView").transform;
		menuCam.extraMenusView.position = new Vector3(0, 0, 50);
		// The camera starts at the extra menus view, away from the start view, so the Fire3 check
		// can see it move back to the start view.
		cam.transform.position = menuCam.extraMenusView.position;
	}

	// The info station canvas: top-row buttons (children 0-4), the moving part holding the sections,
	// and the grid mini-game (job 18; kept disabled here, only its unlock is used).
	void BuildInfoTerminal()
	{
		GameObject canvas = new GameObject("InfoStation_Canvas", typeof(RectTransform));
		station = canvas.AddComponent<InfoStation_Canvas_script>();
		Transform c = canvas.transform;
		station.survey_button_img = MakeUI<Image>("SurveyButton", c);
		station.data_button_img = MakeUI<Image>("DataButton", c);
		station.person_button_img = MakeUI<Image>("SkillButton", c);
		// These two only fill the top row out to five buttons; the station holds no reference to
		// them.
		MakeUI<Image>("LeaderboardButton", c);
		MakeUI<Image>("ExitButton", c);
		station.movingPart_rect = MakeUI<RectTransform>("MovingPart", c);
		BlockStealth_parent_script grid = MakeUI<BlockStealth_parent_script>("Grid", c);
		// The grid stays disabled with empty arrays so its own Update has nothing to drive.
		grid.enabled = false;
		grid.top_buttons = new Button[0];
		grid.lockIcons = new GameObject[0];
		grid.top_button_texts = new GameObject[0];

		station.survey_icon_img = MakeUI<Image>("SurveyIcon", station.survey_button_img.transform);
		station.data_icon_img = MakeUI<Image>("DataIcon", station.data_button_img.transform);
		station.person_icon_img = MakeUI<Image>("SkillIcon", station.person_button_img.transform);
		station.survey_button_text = MakeUI<Text>("SurveyText", station.survey_button_img.transform);
		station.data_button_text = MakeUI<Text>("DataText", station.data_button_img.transform);
		station.upgrade_button_text = MakeUI<Text>("SkillText", station.person_button_img.transform);
		station.infoStationCamera = new GameObject("InfoCamera", typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
		station.startUp_sound = Make<AudioSource>("StartUp");
		station.categorySwitchingSounds = new[] { Make<AudioSource>("Switch1"), Make<AudioSource>("Switch2") };
		station.dataUIMask_comp = MakeUI<Mask>("DataMask", station.movingPart_rect);
		station.dataUIImg_comp = station.dataUIMask_comp.gameObject.AddComponent<Image>();

		// Placed under the data mask, which sits inside the moving part, so the file list moves
		// with the data section.
		GameObject data = new GameObject("DataFiles", typeof(RectTransform));
		data.transform.SetParent(station.dataUIMask_comp.transform, false);
		terminal = data.AddComponent<Data_infoTerminal>();
		// Every button calls the same DataButtonPress; the labels end up as the file number when
		// found ("2" for files[1] with fileFolder_2 set) or "-" when not.
		for (int i = 0; i < 20; i++) {
			files[i] = MakeUI<Button>("Button (" + i + ")", data.transform);
			files[i].gameObject.AddComponent<Image>();
			MakeUI<Text>("Label", files[i].transform);
			files[i].onClick.AddListener(terminal.DataButtonPress);
		}
		terminal.infoStation_script = station;
		terminal.story_uiText = MakeUI<Text>("Story", data.transform);
		terminal.story_uiText.text = "LOCKED";
		// Two lock frames split by '<': a locked file first shows "LOCK 1", then "LOCK 2" six
		// steps later.
		terminal.lock_ascii_textFile = new TextAsset("LOCK 1<LOCK 2");
		terminal.regFont = new Font("Regular");
		terminal.asciiFont = new Font("Ascii");
		terminal.fileNumber_text = MakeUI<Text>("FileNumber", data.transform);
		terminal.prevButton = MakeUI<Button>("Prev", data.transform);
		terminal.nextButton = MakeUI<Button>("Next", data.transform);
		terminal.textRect = terminal.story_uiText.GetComponent<RectTransform>();
		terminal.ContentRect = MakeUI<RectTransform>("Content", data.transform);
		// Finds the menu camera through the loaded scenes, which is why the start menu scene is
		// loaded first.
		terminal.startMenu_Cam_script = GameObject.FindObjectOfType<StartMenu_Cam>();
		terminal.nextPrevButtonSound = Make<AudioSource>("Click", data.transform);
		terminal.imageComp = MakeUI<Image>("StoryImage", data.transform);
		terminal.log_asource = Make<AudioSource>("LogPlayer", data.transform);
		terminal.log_data_button_text = MakeUI<Text>("LogButtonText", data.transform);
	}

	/// <summary>
	/// Selects the button before invoking its click, so it is also the selected object when the
	/// listeners run.
	/// </summary>
	void Press(Button b)
	{
		b.Select();
		b.onClick.Invoke();
	}

	[Fact]
	public void StationOpensOnDataTabAndAFoundFileShowsItsStoryWhileALockedOneShowsTheLock()
	{
		// Only file 2 is marked as found; every other file stays locked.
		PlayerPrefs.SetString("language", "EN");
		PlayerPrefs.SetInt("fileFolder_2", 1);
		EngineHost.RegisterScene("startMenu", 0, BuildStartMenu);
		EngineHost.RegisterScene("InfoTerminal", 10, BuildInfoTerminal);
		SceneManager.LoadScene("startMenu");
		SceneManager.LoadScene("InfoTerminal", LoadSceneMode.Additive);
		EngineHost.Step(20);

		// At the start menu the station opens unlocked on the data tab.
		Assert.Equal(new Color(1, 1, 1, 0.8f), station.data_button_img.color);
		Assert.Equal(new Color(1, 1, 1, 0.4f), station.survey_button_img.color);
		// The data tab rests at x = -2000; the survey tab at 0 and the skills tab at -800.
		Assert.Equal(new Vector2(-2000, 59), station.movingPart_rect.anchoredPosition);
		Assert.Equal("2", files[1].GetComponentInChildren<Text>().text);
		Assert.Equal("-", files[0].GetComponentInChildren<Text>().text);
		Assert.Equal(files[0].colors.disabledColor, files[0].GetComponent<Image>().color);

		// Tabs: survey, then the skills.
		station.Top_Row_Section_Button(1);
		EngineHost.Step(60);
		Assert.Equal(new Color(1, 1, 1, 0.8f), station.survey_button_img.color);
		Assert.True(Vector2.Distance(Vector2.zero, station.movingPart_rect.anchoredPosition) < 1f);
		station.Top_Row_Section_Button(3);
		EngineHost.Step(60);
		Assert.Equal(new Color(1, 1, 1, 0.8f), station.person_button_img.color);
		Assert.True(Vector2.Distance(new Vector2(-800, 0), station.movingPart_rect.anchoredPosition) < 1f);

		// A found file: its story paragraph, its number, and its narration.
		Press(files[1]);
		EngineHost.Step(60);
		// A found file shows its localized story entry for index 1, followed by two newlines; the
		// number shown is that index plus one.
		Assert.Equal(LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.Story, 1, "EN") + "\n\n",
			terminal.story_uiText.text);
		Assert.StartsWith("The robot learned", terminal.story_uiText.text);
		Assert.Equal("2", terminal.fileNumber_text.text);
		Assert.Equal("PLAY LOG - 2", terminal.log_data_button_text.text);
		Assert.Same(terminal.regFont, terminal.story_uiText.font);
		// The clip's name counts from 0 while the shown number counts from 1.
		Assert.Equal("logs_1", terminal.log_asource.clip.name);	// the file's narration (a blank clip here)
		// Opening a file raises the moving part by 800, from y = 59 to 859.
		Assert.True(Vector2.Distance(new Vector2(-2000, 859), station.movingPart_rect.anchoredPosition) < 1f);

		// A locked file: the lock animation, and no narration.
		Press(files[4]);
		// Checked straight after the press with no step between, so the first lock frame and the
		// font change come from the press itself.
		Assert.Equal("LOCK 1", terminal.story_uiText.text);
		Assert.Same(terminal.asciiFont, terminal.story_uiText.font);
		Assert.Null(terminal.log_asource.clip);
		EngineHost.Step(6);
		Assert.Equal("LOCK 2", terminal.story_uiText.text);

		// Fire3 leaves the station: its scene unloads and the menu camera goes back to the start view.
		EngineHost.SetButton("Fire3", true);
		EngineHost.Step();
		EngineHost.SetButton("Fire3", false);
		EngineHost.Step(40);
		Assert.False(SceneManager.GetSceneByName("InfoTerminal").isLoaded);
		Assert.Equal(menuCam.startView.position, menuCam.transform.position);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ATabPressedWhileTheStationOpensLetsItFinishOpening()
	{
		EngineHost.RegisterScene("startMenu", 0, BuildStartMenu);
		EngineHost.RegisterScene("InfoTerminal", 10, BuildInfoTerminal);
		SceneManager.LoadScene("startMenu");
		SceneManager.LoadScene("InfoTerminal", LoadSceneMode.Additive);
		// Only two steps in, so the station is still opening when the tab is pressed.
		EngineHost.Step(2);

		station.Top_Row_Section_Button(1);
		EngineHost.Step(60);
		// Each child must have reached full scale despite the tab press arriving mid-opening.
		foreach (Transform child in station.transform)
			Assert.Equal(Vector3.one, child.localScale);
	}

	[Fact]
	public void NarrationSliderFollowsThePlayerAndSeeksWhileHeld()
	{
		AudioSource log = Make<AudioSource>("LogPlayer");
		// 40,000 samples at 1,000 Hz make a 40 s clip.
		log.clip = AudioClip.Create("logs_0", 40 * 1000, 1, 1000, false);	// 40 s
		Slider slider = MakeUI<Slider>("Seek");
		Data_audio_slider seek = slider.gameObject.AddComponent<Data_audio_slider>();
		seek.asource = log;
		seek.slider = slider;
		PointerEventData pointer = new PointerEventData(null);

		// Held: the slider seeks; released before the end: the narration plays on from there.
		seek.OnPointerDown(pointer);
		// Half of 40 s is 20 s, the time the clip must be at after one step.
		slider.value = 0.5f;
		EngineHost.Step();
		Assert.Equal(20f, log.time, 3);
		// The narration stays stopped while the pointer is held.
		Assert.False(log.isPlaying);
		seek.OnPointerUp(pointer);
		Assert.True(log.isPlaying);
		EngineHost.Step(50);
		// 50 steps of 0.02 s add one second of play: 21 s of 40 is 0.525.
		Assert.InRange(slider.value, 0.52f, 0.53f);	// 21 s of 40

		// Released at the very end: it stays stopped.
		log.Stop();
		seek.OnPointerDown(pointer);
		// The very end of the clip, so releasing here leaves nothing to play.
		slider.value = 1f;
		EngineHost.Step();
		seek.OnPointerUp(pointer);
		Assert.False(log.isPlaying);
	}
}
