/*
 * Exercises several debug components on UI objects built by hand. The first two tests load a start
 * menu whose scene setup is BuildSettings, hold three, four or five fingers down, and check
 * whether the hidden buttons appear, which depends on a reply once StartServer has run; the reset
 * button then clears saves. The third test wires enemy-speed, bloom and camera sliders and checks
 * that values flow between sliders, saved settings and effects. The last follows DemoReset through
 * the door loading screen into level2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Job 12: debug tools — server-gated debug buttons, enemy-speed sliders, demo reset, bloom panel, camera sliders.
public class DebugToolsTests : World
{
	/// <summary>
	/// Both fields are set by BuildSettings when the start menu loads, so they can only be used
	/// after LoadScene.
	/// </summary>
	Debug_Setting_Buttons debug;
	Button resetButton;

	// The settings page's debug tools: hidden buttons (the first is the reset) and the physics label.
	void BuildSettings()
	{
		debug = MakeUI<Debug_Setting_Buttons>("DebugButtons");
		debug.physicsText = MakeUI<Text>("Physics", debug.transform);
		resetButton = MakeUI<Button>("Reset", debug.transform);
		resetButton.onClick.AddListener(debug.DeleteSaves);
		// Index 0 must be the reset button, because the test waits on it and then checks that
		// index 1 shows too.
		debug.debugButtons = new[] { resetButton.gameObject, MakeUI<Button>("Physics", debug.transform).gameObject };
		foreach (GameObject b in debug.debugButtons)
			b.SetActive(false);
	}

	/// <summary>
	/// Makes n stationary touches spaced 100 pixels apart along y = 100; they stay held for as long
	/// as they stay set.
	/// </summary>
	static Touch[] Fingers(int n)
	{
		Touch[] t = new Touch[n];
		for (int i = 0; i < n; i++)
			t[i] = new Touch { position = new Vector2(100 * i, 100), phase = TouchPhase.Stationary };
		return t;
	}

	[Fact]
	public void TheServerOpensTheDebugWindowAndItsResetClearsTheSaves()
	{
		StartServer();
		PlayerPrefs.SetString("language", "TH");
		PlayerPrefs.SetInt("surveyPoints", 7);
		PlayerPrefs.SetFloat("personalRecord_3", 70f);
		EngineHost.RegisterScene("startMenu", 0, BuildSettings);
		SceneManager.LoadScene("startMenu");
		// The label reads low physics straight after loading, before any setting is changed.
		Assert.Equal("PHY: LO", debug.physicsText.text);

		// Three fingers are not enough; four open the window once the server has said yes.
		EngineHost.SetTouches(Fingers(3));
		// Stepping with short sleeps gives a reply from another thread about one and a half
		// seconds of real time to arrive, so three fingers are shown to do nothing even once
		// answered.
		for (int i = 0; i < 300; i++) {	// time enough for a reply
			EngineHost.Step();
			System.Threading.Thread.Sleep(5);
		}
		Assert.False(resetButton.gameObject.activeSelf);
		EngineHost.SetTouches(Fingers(4));
		StepUntilAnswered(() => resetButton.gameObject.activeSelf);
		Assert.True(debug.debugButtons[1].activeSelf);

		resetButton.onClick.Invoke();
		Assert.False(PlayerPrefs.HasKey("surveyPoints"));
		Assert.False(PlayerPrefs.HasKey("personalRecord_3"));
		// Language is not cleared like the other keys; it is reset from TH to EN.
		Assert.Equal("EN", PlayerPrefs.GetString("language"));

		debug.Set_PhysicsSetting();
		Assert.Equal("PHY: HI", debug.physicsText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("HighPhysics"));
		// 0.0166666675 is 1/60 as a float, the step that high physics selects.
		Assert.Equal(0.0166666675f, Time.fixedDeltaTime);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WithoutTheServerTheDebugWindowStaysShut()
	{
		// With no StartServer call here, even five fingers must leave the buttons hidden.
		EngineHost.RegisterScene("startMenu", 0, BuildSettings);
		SceneManager.LoadScene("startMenu");
		EngineHost.SetTouches(Fingers(5));
		EngineHost.Step(100);
		Assert.False(resetButton.gameObject.activeSelf);
	}

	[Fact]
	public void DebugSlidersDriveEnemySpeedsBloomAndTheCamera()
	{
		// Enemy speeds: defaults saved and shown; the sliders show only while Left Shift is held.
		DebugSlider speeds = MakeUI<DebugSlider>("DebugSliders");
		Slider[] s = new Slider[3];
		Text[] t = new Text[3];
		for (int i = 0; i < 3; i++) {
			s[i] = MakeUI<Slider>("Slider" + i, speeds.transform);
			// The maximum is raised to 30 so that the default of 15 asserted below lies within the
			// slider's range.
			s[i].maxValue = 30;
			t[i] = MakeUI<Text>("Text" + i, speeds.transform);
		}
		speeds.slider1 = s[0].gameObject; speeds.slider2 = s[1].gameObject; speeds.slider3 = s[2].gameObject;
		speeds.text1 = t[0].gameObject; speeds.text2 = t[1].gameObject; speeds.text3 = t[2].gameObject;
		speeds.introScreenbot = MakeUI<Image>("IntroBot").gameObject;
		// Only the first slider is hooked up, so patrol speed is the only speed checked for
		// saving.
		s[0].onValueChanged.AddListener(v => speeds.SetPatrolSpeed());

		// Bloom panel: sliders seeded from the effects, then pushed back to them.
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		BloomOptimized bloom = cam.AddComponent<BloomOptimized>();
		ColorCorrectionCurves colors = cam.AddComponent<ColorCorrectionCurves>();
		Bloom_debug panel = MakeUI<Bloom_debug>("BloomPanel");
		panel.bloomScript = bloom;
		panel.colorCorrection_comp = colors;
		panel.slider1 = MakeUI<Slider>("Threshold", panel.transform);
		panel.slider2 = MakeUI<Slider>("Intensity", panel.transform);
		panel.slider3 = MakeUI<Slider>("BlurSize", panel.transform);
		panel.slider4 = MakeUI<Slider>("Iterations", panel.transform);
		panel.slider4.maxValue = 4;
		panel.colorCorrectionSlider = MakeUI<Slider>("Saturation", panel.transform);
		panel.colorCorrectionSlider.maxValue = 2;
		panel.values = MakeUI<Text>("Values", panel.transform);
		panel.disableButton_comp = MakeUI<Button>("Disable", panel.transform);
		panel.hideUI_button_comp = MakeUI<Button>("Hide", panel.transform);

		// Camera distance and turn.
		Transform camPivot = new GameObject("CamPivot").transform;
		Transform camTrans = new GameObject("Cam").transform;
		camTrans.SetParent(camPivot, false);
		CamDistSlider dist = MakeUI<CamDistSlider>("CamDist");
		dist.camTrans = camTrans;
		dist.slider = dist.gameObject.AddComponent<Slider>();
		dist.slider.maxValue = 30;
		CamRotateSlider turn = MakeUI<CamRotateSlider>("CamTurn");
		turn.camTrans = camPivot;
		turn.slider = turn.gameObject.AddComponent<Slider>();
		turn.slider.maxValue = 360;
		EngineHost.Step();

		Assert.Equal(0.7f, PlayerPrefs.GetFloat("patrolSpeed"));
		// Defaults are shown with two decimals, so 0.7 becomes "0.70".
		Assert.Equal(new[] { "0.70", "2.65", "15.00" }, System.Array.ConvertAll(t, x => x.text));
		Assert.Equal(15f, s[2].value);
		Assert.False(s[0].gameObject.activeSelf);
		Assert.True(speeds.introScreenbot.activeSelf);
		EngineHost.SetKey(KeyCode.LeftShift, true);
		EngineHost.Step();
		Assert.True(s[0].gameObject.activeSelf);
		Assert.False(speeds.introScreenbot.activeSelf);
		s[0].value = 1.2f;
		EngineHost.Step();
		Assert.Equal(1.2f, PlayerPrefs.GetFloat("patrolSpeed"));
		Assert.Equal("1.20", t[0].text);

		Assert.Equal(0.25f, panel.slider1.value);
		Assert.Equal(1f, panel.colorCorrectionSlider.value);
		panel.slider1.value = 0.6f;
		// 2.7 on the iterations slider gives 2 blur iterations, so the value is truncated, not
		// rounded.
		panel.slider4.value = 2.7f;
		dist.slider.value = 12;
		turn.slider.value = 45;
		EngineHost.Step();
		Assert.Equal(0.6f, bloom.threshold);
		Assert.Equal(2, bloom.blurIterations);
		// Intensity stays at 0.75 because its slider was never moved.
		Assert.Equal(0.75f, bloom.intensity);
		Assert.StartsWith("threshold: 0.6\nintensity: 0.75", panel.values.text);
		// A distance of 12 becomes z = -12 in the camera's local position.
		Assert.Equal(new Vector3(0f, -0.28f, -12f), camTrans.localPosition);
		Assert.Equal(45f, camPivot.eulerAngles.y, 3);
		panel.disableButton_comp.onClick.Invoke();
		Assert.False(bloom.enabled);
		panel.hideUI_button_comp.onClick.Invoke();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DemoResetHidesTheFilesAndPlaysLevelTwoThroughTheDoorLoadingScreen()
	{
		// Every file folder from 1 to 20 is marked so that the reset's clearing of both ends can
		// be checked.
		for (int i = 1; i <= 20; i++)
			PlayerPrefs.SetInt("fileFolder_" + i, 1);
		PlayerPrefs.SetInt("combinedLoadPoint", 9);
		Door_loading_script door = null;
		EngineHost.RegisterScene("startMenu", 0);
		EngineHost.RegisterScene("loadingScreen", 1, () => {
			door = Make<Door_loading_script>("DoorLoading");
			door.sceneCam = Make<Camera>("SceneCam");
			door.renderCam = Make<Camera>("RenderCam");
		});
		EngineHost.RegisterScene("level2", 3);
		SceneManager.LoadScene("startMenu");
		DemoReset demo = MakeUI<DemoReset>("DemoReset");
		demo.text = MakeUI<Text>("Label", demo.transform);
		demo.button = demo.gameObject.AddComponent<Button>();
		EngineHost.Step();

		demo.button.onClick.Invoke();
		Assert.Equal("READY FOR DEMO!", demo.text.text);
		Assert.Equal(0, PlayerPrefs.GetInt("fileFolder_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("fileFolder_20"));
		Assert.Equal(0, PlayerPrefs.GetInt("combinedLoadPoint"));
		// 3 is the build index given to level2 above, so the door screen loads that scene.
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));

		// The door view narrows from 180 to 0 degrees over seven seconds, then the level loads.
		EngineHost.Step(176);
		Assert.Equal("loadingScreen", SceneManager.GetActiveScene().name);
		Assert.InRange(door.sceneCam.fieldOfView, 85f, 95f);
		StepUntil(() => SceneManager.GetActiveScene().name == "level2", 200);
		Assert.Empty(EngineHost.Exceptions);
	}
}
