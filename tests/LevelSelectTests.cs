/*
 * Checks the start menu's level panel against a local game server and saved PlayerPrefs, along
 * with the loader's controller input, the zone time record and the chapter slider. BuildStartMenu
 * runs when the startMenu scene loads and stores the panel, its Achievements and five score/name
 * Text pairs in instance fields. The tests read those fields, so each panel test must load the
 * scene first. The panel tests then set panel.level, activate the panel, and step frames until the
 * server's answer or the saved list shows in the texts.
 */
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 3: level select — the level panel's record, par time, online top five and rank; playing a level
// through the loading screen.
public class LevelSelectTests : World
{
	LevelPanel_script panel;
	Achievements achievements;
	/// <summary>
	/// scores[i] and names[i] are the same Text objects as panel.scores[i] and panel.names[i], so
	/// the test reads what the panel writes.
	/// </summary>
	Text[] scores = new Text[5], names = new Text[5];

	// The start menu's level panel (child of the level loader), as its scene holds it.
	void BuildStartMenu()
	{
		new GameObject("Times") { tag = "Times" }.AddComponent<Level_Times>();
		SocialScript social = Make<SocialScript>("StorySelectorCanvas");
		levelLoader loader = Make<levelLoader>("LevelLoader");
		GameObject p = new GameObject("LevelPanel", typeof(RectTransform));
		p.transform.SetParent(loader.transform, false);
		panel = p.AddComponent<LevelPanel_script>();
		achievements = p.AddComponent<Achievements>();

		achievements.timeString_file = new TextAsset("times");
		achievements.escape_check = MakeUI<Image>("Escape", p.transform).gameObject;
		achievements.undetected_check = MakeUI<Image>("Undetected", p.transform).gameObject;
		achievements.less_than_check = MakeUI<Image>("Under", p.transform).gameObject;
		achievements.hardMode_check = MakeUI<Image>("Hard", p.transform).gameObject;
		achievements.less_than_text_obj = MakeUI<Text>("UnderText", p.transform).gameObject;
		achievements.slowmo = MakeUI<Image>("Slowmo", p.transform).gameObject;
		achievements.decoy = MakeUI<Image>("Decoy", p.transform).gameObject;
		achievements.rewind = MakeUI<Image>("Rewind", p.transform).gameObject;

		panel.wifiImageObj = MakeUI<Image>("Wifi", p.transform).gameObject;
		panel.levelTitleObj = MakeUI<Text>("Title", p.transform).gameObject;
		panel.personalRecordObj = MakeUI<Text>("Record", p.transform).gameObject;
		panel.rankTextObj = MakeUI<Text>("Rank", p.transform).gameObject;
		panel.storySelectorCanvas = social.gameObject;
		panel.leaderboardButtonObj = MakeUI<Button>("Leaderboard", p.transform).gameObject;
		panel.leaderboard_shadow_Obj = MakeUI<Image>("Shadow", p.transform).gameObject;
		// Two distinct sprites, so Assert.Same shows which one the wifi image holds: on when
		// online, off when falling back to the saved list.
		panel.wifiOffSprite = new Sprite();
		panel.wifiOnSprite = new Sprite();
		panel.scores = new GameObject[5];
		panel.names = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			scores[i] = MakeUI<Text>("Score" + i, p.transform);
			names[i] = MakeUI<Text>("Name" + i, p.transform);
			panel.scores[i] = scores[i].gameObject;
			panel.names[i] = names[i].gameObject;
		}
	}

	Text Text(GameObject g) { return g.GetComponent<Text>(); }

	// With a controller connected, the loader's stick moves the level slider and its buttons press Play and Back.
	[Fact]
	public void WithAControllerTheLoaderAnswersStickAndButtons()
	{
		// Reports one connected controller, named Gamepad.
		EngineHost.SetJoysticks("Gamepad");
		LoaderControllerSupport pad = Make<LoaderControllerSupport>();
		pad.sliderComp = MakeUI<Slider>("Levels");
		pad.sliderComp.maxValue = 3;
		pad.playButton_buttonComp = MakeUI<Button>("Play");
		pad.backButton_buttonComp = MakeUI<Button>("Back");
		int played = 0, back = 0;
		pad.playButton_buttonComp.onClick.AddListener(() => played++);
		pad.backButton_buttonComp.onClick.AddListener(() => back++);
		EngineHost.Step();
		// After the first frame the slider stands at 1.
		Assert.Equal(1f, pad.sliderComp.value);

		EngineHost.SetAxis("Horizontal", 1f);
		EngineHost.Step();
		// One frame of full right stick moves the slider from 1 to 2.
		Assert.Equal(2f, pad.sliderComp.value);
		EngineHost.SetKey(KeyCode.JoystickButton0, true);
		EngineHost.Step();
		// Button 0 pressed Play; Back is untouched until button 1.
		Assert.Equal((1, 0), (played, back));
		EngineHost.SetKey(KeyCode.JoystickButton1, true);
		EngineHost.Step();
		Assert.Equal((1, 1), (played, back));
	}

	[Fact]
	public void PanelShowsRecordParTopFiveAndRankThenPlaysTheLevelThroughTheLoadingScreen()
	{
		GameServer.Server server = StartServer();
		using (HttpClient http = new HttpClient()) {
			// Two other players, and this device (the game sends an empty device id).
			http.GetStringAsync(server.Url + "/php/?level=3&name_change=ALICE&device=d1&time=61.5").Wait();
			http.GetStringAsync(server.Url + "/php/?level=3&name_change=BOB&device=d2&time=70.25").Wait();
			// Times 61.5, 70.25 and 80 put ME third, which is why the wait below expects "#3" and
			// ME in names[2].
			http.GetStringAsync(server.Url + "/php/?level=3&name_change=ME&device=&time=80").Wait();
		}
		PlayerPrefs.SetString("name", "ME");
		PlayerPrefs.SetFloat("personalRecord_3", 75.5f);

		EngineHost.RegisterScene("startMenu", 0, BuildStartMenu);
		EngineHost.RegisterScene("loadingScreen", 1, () => {
			LoadingScreen screen = new GameObject("Loading").AddComponent<LoadingScreen>();
			screen.spinGraphic = MakeUI<Image>("Spin").gameObject;
			screen.text_comp = MakeUI<Text>("LoadingText");
		});
		// No builder is given; the scene exists at build index 4, the value PlayLevel is expected
		// to save.
		EngineHost.RegisterScene("level3", 4);
		SceneManager.LoadScene("startMenu");
		Assert.False(panel.gameObject.activeSelf);	// hidden until a level button opens it

		// Until the panel sets its level, Achievements reads the start menu's level (-1) and throws
		// each frame, as in the game; not asserted here.
		panel.level = 3;
		panel.gameObject.SetActive(true);
		// Waits for the server's answer to reach the texts; the extra Step lets the remaining
		// fields update.
		StepUntilAnswered(() => Text(panel.rankTextObj).text == "#3" && names[2].text == "ME");
		EngineHost.Step();

		Assert.Equal("LEVEL 3", Text(panel.levelTitleObj).text);
		Assert.Equal("75.50", Text(panel.personalRecordObj).text);
		// The par time shown for level 3 is 90.00.
		Assert.Equal("UNDER 90.00", Text(achievements.less_than_text_obj).text);
		Assert.Same(panel.wifiOnSprite, panel.wifiImageObj.GetComponent<Image>().sprite);
		// Places with no entry show ten dashes.
		Assert.Equal(new[] { "61.50", "70.25", "80.00", "----------", "----------" }, System.Array.ConvertAll(scores, t => t.text));
		Assert.Equal(new[] { "ALICE", "BOB", "ME", "", "" }, System.Array.ConvertAll(names, t => t.text));
		// The saved top five joins each entry's fields with "~", starting with time, name and
		// device.
		Assert.StartsWith("61.5~ALICE~d1~3~1", PlayerPrefs.GetString("top5_3"));

		panel.PlayLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("SelectedLevel"));
		// PlayLevel switches to the loading screen at once, before any Step; the loading screen
		// then reaches level3 within 10 frames.
		Assert.Equal("loadingScreen", SceneManager.GetActiveScene().name);
		StepUntil(() => SceneManager.GetActiveScene().name == "level3", 10);
	}

	[Fact]
	public void PanelOfALevelNobodyPlayedShowsEmptyPlacesNotLoading()
	{
		StartServer();
		EngineHost.RegisterScene("startMenu", 0, BuildStartMenu);
		SceneManager.LoadScene("startMenu");

		panel.level = 7;
		panel.gameObject.SetActive(true);
		// Waits until the first name leaves "LOADING", i.e. the server's empty answer has arrived.
		StepUntilAnswered(() => Text(panel.levelTitleObj).text == "LEVEL 7" && names[0].text != "LOADING");

		Assert.All(scores, t => Assert.Equal("----------", t.text));
		Assert.DoesNotContain(names, t => t.text == "LOADING");
	}

	[Fact]
	public void WithoutSignalThePanelShowsTheSavedTopFive()
	{
		// The server's times have a decimal point; this device writes a decimal comma.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes a decimal comma. The finally block restores the culture even if a step
		// throws, so later tests keep the original one.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try {
			PlayerPrefs.SetString("top5_3", "55.25~CAROL~d9~3~1");
			EngineHost.RegisterScene("startMenu", 0, BuildStartMenu);
			SceneManager.LoadScene("startMenu");

			panel.level = 3;
			panel.gameObject.SetActive(true);
			StepUntil(() => Text(panel.levelTitleObj).text == "LEVEL 3");
			EngineHost.Step();
		} finally {
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}

		Assert.Same(panel.wifiOffSprite, panel.wifiImageObj.GetComponent<Image>().sprite);
		// The saved "55.25" is read with its point and shown in the device's culture as "55,25".
		Assert.Equal("55,25", scores[0].text);
		Assert.Equal("CAROL", names[0].text);
		// Offline, the second name slot reads "SIGNAL".
		Assert.Equal("SIGNAL", names[1].text);
		// With no personal record saved, record and rank show "---".
		Assert.Equal("---", Text(panel.personalRecordObj).text);
		Assert.Equal("---", Text(panel.rankTextObj).text);
	}

	[Fact]
	public void ZoneRecordShowsItsTimeAndRankAgainstPar()
	{
		Text levelNum = MakeUI<Text>("LevelNum");
		// The record reads its keys by this level number, e.g. zone_3_time and 3_escaped.
		levelNum.text = "3";
		StartMenu_Time record = MakeUI<Text>("Record").gameObject.AddComponent<StartMenu_Time>();
		record.levelNumText = levelNum;
		record.escaped_img = MakeUI<Image>("Escaped");
		record.undetected_img = MakeUI<Image>("Undetected");
		record.hacking_img = MakeUI<Image>("Hacking");
		Text shown = record.GetComponent<Text>();

		record.UpdateTimeRecordText();
		// With no zone_3_time saved, the time is dashes and the escaped image shows the "uncheck"
		// sprite.
		Assert.Equal("--:--:--", shown.text);
		Assert.Equal("uncheck", record.escaped_img.sprite.name);

		PlayerPrefs.SetFloat("zone_3_time", 95.25f);	// par 90: under 30 s over is A+
		record.UpdateTimeRecordText();
		// 95.25 s shows as minutes 1, seconds 35 and hundredths 25; at 5.25 s over par 90, the
		// rank is A+.
		Assert.Equal("1:35:25 -  [A+] RANK", shown.text);

		PlayerPrefs.SetInt("3_undetected", 1);
		PlayerPrefs.SetInt("3_perfectHacking", 1);
		PlayerPrefs.SetInt("3_escaped", 1);
		record.UpdateTimeRecordText();
		// With all three flags set, the same time ranks S.
		Assert.Equal("1:35:25 -  [S] RANK", shown.text);
		Assert.Equal("check", record.escaped_img.sprite.name);

		PlayerPrefs.SetFloat("zone_3_time", 150f);	// 60 s over par
		record.UpdateTimeRecordText();
		// 150 s shows as 2:30:00; at 60 s over par, the rank is B.
		Assert.Equal("2:30:00 -  [B] RANK", shown.text);

		PlayerPrefs.SetInt("easyModeZero_hardModeOne", 1);	// hard mode keeps its own record
		record.UpdateTimeRecordText();
		Assert.Equal("--:--:--", shown.text);
	}

	[Fact]
	public void ChapterButtonsSlideTheLevelListAndSwapTheNavButtons()
	{
		ChapterSlider chapters = MakeUI<ChapterSlider>("Chapters");
		chapters.ch1NavButton = MakeUI<Button>("ToChapter2").gameObject;
		chapters.ch2NavButton_1 = MakeUI<Button>("ToChapter1").gameObject;
		// After the first frame only the chapter 1 nav button is active.
		EngineHost.Step();
		Assert.True(chapters.ch1NavButton.activeSelf);
		Assert.False(chapters.ch2NavButton_1.activeSelf);

		chapters.SkipToChapter(2);
		// Twelve frames let the slide settle at x -660, where the chapter 2 nav button takes over
		// at (-310, 0).
		EngineHost.Step(12);
		Assert.Equal(new Vector3(-660, 0, 0), chapters.transform.localPosition);
		Assert.False(chapters.ch1NavButton.activeSelf);
		Assert.True(chapters.ch2NavButton_1.activeSelf);
		Assert.Equal(new Vector2(-310, 0), chapters.ch2NavButton_1.GetComponent<RectTransform>().anchoredPosition);

		chapters.SkipToChapter(1);
		EngineHost.Step(12);
		// Skipping back returns the list to x 0 and shows the chapter 1 button again.
		Assert.Equal(Vector3.zero, chapters.transform.localPosition);
		Assert.True(chapters.ch1NavButton.activeSelf);
	}
}
