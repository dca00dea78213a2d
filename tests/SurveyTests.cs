using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 8: survey stations give survey points; points buy skill upgrades.
public class SurveyTests : World
{
	/// <summary>
	/// Set by BuildStation while the scene loads, so they can only be read after LoadScene and at
	/// least one step.
	/// </summary>
	Survey_Questions survey;
	SkillManager_script skills;
	skillManager_visuals lines;

	// The info station's survey section and skill section, as the scene holds them.
	void BuildStation()
	{
		GameObject s = new GameObject("Survey", typeof(RectTransform));
		survey = s.AddComponent<Survey_Questions>();
		survey.q_ui = MakeUI<Text>("Question", s.transform);
		survey.a1_ui = MakeUI<Text>("Answer1", s.transform);
		survey.a2_ui = MakeUI<Text>("Answer2", s.transform);
		survey.a1_percent_text = MakeUI<Text>("Percent1", s.transform);
		survey.a2_percent_text = MakeUI<Text>("Percent2", s.transform);
		survey.onlineStatus_text = MakeUI<Text>("Online", s.transform);
		survey.survey_percent_image = MakeUI<Image>("Percent", s.transform);
		survey.a1_button = MakeUI<Button>("Button1", s.transform);
		survey.a2_button = MakeUI<Button>("Button2", s.transform);
		// Wiring the buttons to Answer_Button_Press with choice 1 or 2 makes onClick.Invoke in the
		// tests act as a real press.
		survey.a1_button.onClick.AddListener(() => survey.Answer_Button_Press(1));
		survey.a2_button.onClick.AddListener(() => survey.Answer_Button_Press(2));
		survey.intro_msg_group = MakeUI<RectTransform>("Intro", s.transform).gameObject;
		survey.survey_content_group = MakeUI<RectTransform>("Content", s.transform).gameObject;

		// Skill section: child 0 the header, children 1-3 the hack, rewind and reflex rows, each with
		// its level squares as children 3-15.
		GameObject k = new GameObject("Skills", typeof(RectTransform));
		skills = k.AddComponent<SkillManager_script>();
		MakeUI<Text>("Header", k.transform);
		// Square looks rows up by child index, so creation order matters. The header must come
		// first and the three rows next, before the text objects, so the rows stay children 1-3.
		// Each row gets 16 squares, numbered 0-15.
		for (int i = 1; i <= 3; i++) {
			RectTransform row = MakeUI<RectTransform>("Row" + i, k.transform);
			for (int j = 0; j <= 15; j++)
				MakeUI<Image>("Square" + j, row);
		}
		skills.hackText = MakeUI<Text>("HackText", k.transform);
		skills.rewindText = MakeUI<Text>("RewindText", k.transform);
		skills.slowmoText = MakeUI<Text>("SlowmoText", k.transform);
		skills.scoreCircle_rt = MakeUI<RectTransform>("ScoreCircle", k.transform);
		skills.scoreText = MakeUI<Text>("Score", skills.scoreCircle_rt);
		skills.availablePoints_text = MakeUI<Text>("Points", k.transform);
		skills.skill_sounds = new GameObject[6];
		for (int i = 0; i < 6; i++)
			skills.skill_sounds[i] = Make<AudioSource>("SkillSound" + i).gameObject;
		lines = Make<skillManager_visuals>("Lines", k.transform);
		lines.gameObject.AddComponent<LineRenderer>();
	}

	/// <summary>
	/// Reads the colour of one level square, with row and square given as child indices in the
	/// layout BuildStation creates.
	/// </summary>
	static Color Square(SkillManager_script skills, int row, int square)
	{
		return skills.transform.GetChild(row).GetChild(square).GetComponent<Image>().color;
	}

	[Fact]
	public void AnAnswerIsCountedAndItsPointBuysAHackLevel()
	{
		// Two earlier votes for choice 2 on question 2. After this test answers choice 1, the
		// counts are 1 and 2 out of 3, which gives the 33% and 67% checked below.
		GameServer.Server server = StartServer();
		using (HttpClient http = new HttpClient()) {
			for (int i = 0; i < 2; i++)
				http.GetStringAsync(server.Url + "/survey.php?question_num=2&choice_num=2").Wait();
		}
		PlayerPrefs.SetString("language", "EN");
		PlayerPrefs.SetInt("surveyStationNum", 2);	// as SecurityTerminal sets it for the level's terminal
		EngineHost.RegisterScene("InfoTerminal", 10, BuildStation);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InfoTerminal");

		// Waits in real time until the server has sent the question for station 2.
		StepUntilAnswered(() => survey.q_ui.text == "Would you leave the building if you could?");
		Assert.Equal("Yes", survey.a1_ui.text);
		Assert.Equal("No", survey.a2_ui.text);
		Assert.Equal("ONLINE CONNECTED", survey.onlineStatus_text.text);
		Assert.True(survey.intro_msg_group.activeSelf);

		// The point and the disabled button are checked right away, before the result request has
		// come back.
		survey.a1_button.onClick.Invoke();
		Assert.Equal(1, PlayerPrefs.GetInt("surveyPoints"));
		Assert.False(survey.a1_button.interactable);
		StepUntilAnswered(() => PlayerPrefs.GetInt("station_2_answered") == 1);
		Assert.Equal("33%", survey.a1_percent_text.text);
		Assert.Equal("67%", survey.a2_percent_text.text);
		Assert.Equal("OTHER EMPLOYEES ANSWERED...", survey.onlineStatus_text.text);
		// 1 of 3 is about 0.333, and the range allows for the fill still moving.
		Assert.InRange(survey.survey_percent_image.fillAmount, 0.31f, 0.37f);	// filled toward 1 in 3

		// The point buys a hack level; with no points left, another buys nothing.
		EngineHost.Step(5);
		Assert.Equal("Available Points: 1", skills.availablePoints_text.text);
		// Only one point is available. The first call raises hack from 1 to 2, and the second
		// finds no points and changes nothing.
		skills.Increment_SkilLevel("hackLevel");
		skills.Increment_SkilLevel("hackLevel");
		EngineHost.Step(5);
		Assert.Equal(2f, PlayerPrefs.GetFloat("hackLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("surveyPoints"));
		Assert.Equal(2f, skills.GetComponent<PlayerSkills>().hackLevel);
		Assert.Equal("Available Points: 0", skills.availablePoints_text.text);
		Assert.Equal("Hack Speed:\n35.0 GHz", skills.hackText.text);
		// In row 1, the hack row, squares 3 and 4 are lit and square 5 is not. Row 2 has only
		// square 3 lit.
		Assert.Equal(Color.white, Square(skills, 1, 4));	// squares 3-4 lit for level 2
		Assert.NotEqual(Color.white, Square(skills, 1, 5));
		Assert.Equal(Color.white, Square(skills, 2, 3));
		Assert.NotEqual(Color.white, Square(skills, 2, 4));

		// Taking the level back returns the point; level 1 is the floor.
		skills.Decrement_SkilLevel("hackLevel");
		skills.Decrement_SkilLevel("hackLevel");
		Assert.Equal(1f, PlayerPrefs.GetFloat("hackLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("surveyPoints"));

		// Holds Space for one frame; the lines object's LineRenderer must then hold 90 positions.
		EngineHost.SetKey(KeyCode.Space, true);
		EngineHost.Step();
		Assert.Equal(90, lines.GetComponent<LineRenderer>().positionCount);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// A single earlier vote for choice 1 on question 3 makes the results 100% and 0%. Because
	/// station 3 is already marked answered, the intro is skipped, the buttons are off and no point
	/// is given.
	/// </summary>
	[Fact]
	public void AStationAnsweredBeforeShowsTheResultsWithoutCountingAgain()
	{
		GameServer.Server server = StartServer();
		using (HttpClient http = new HttpClient())
			http.GetStringAsync(server.Url + "/survey.php?question_num=3&choice_num=1").Wait();
		PlayerPrefs.SetInt("surveyStationNum", 3);
		PlayerPrefs.SetInt("station_3_answered", 1);
		EngineHost.RegisterScene("InfoTerminal", 10, BuildStation);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InfoTerminal");

		StepUntilAnswered(() => survey.a1_percent_text.text == "100%");
		Assert.Equal("Should machines run the office?", survey.q_ui.text);
		Assert.Equal("0%", survey.a2_percent_text.text);
		Assert.False(survey.intro_msg_group.activeSelf);
		Assert.True(survey.survey_content_group.activeSelf);
		Assert.False(survey.a1_button.interactable);
		Assert.Equal(0, PlayerPrefs.GetInt("surveyPoints"));
	}

	/// <summary>
	/// No server is started, so GAME_SERVER_URL is still the null value World sets. Two presses
	/// must still leave the point count at 0.
	/// </summary>
	[Fact]
	public void WithoutTheServerTheStationShowsTheErrorAndAnAnswerGivesNoPoint()
	{
		PlayerPrefs.SetInt("surveyStationNum", 2);
		EngineHost.RegisterScene("InfoTerminal", 10, BuildStation);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InfoTerminal");
		EngineHost.Step(30);
		Assert.StartsWith("CONNECTION ERROR", survey.onlineStatus_text.text);
		Assert.Empty(EngineHost.Exceptions);

		survey.a1_button.onClick.Invoke();
		survey.a1_button.onClick.Invoke();
		Assert.Equal(0, PlayerPrefs.GetInt("surveyPoints"));
	}

	/// <summary>
	/// The question loads while the server is reachable. Clearing the URL before the press makes
	/// only the result request fail.
	/// </summary>
	[Fact]
	public void AResultRequestThatFailsShowsTheConnectionError()
	{
		StartServer();
		PlayerPrefs.SetInt("surveyStationNum", 2);
		EngineHost.RegisterScene("InfoTerminal", 10, BuildStation);
		UnityEngine.SceneManagement.SceneManager.LoadScene("InfoTerminal");
		StepUntilAnswered(() => survey.q_ui.text == "Would you leave the building if you could?");

		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);	// the connection is lost
		survey.a1_button.onClick.Invoke();
		EngineHost.Step(30);
		Assert.StartsWith("CONNECTION ERROR", survey.onlineStatus_text.text);
		Assert.Empty(EngineHost.Exceptions);
	}
}
