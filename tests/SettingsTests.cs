/*
 * Drives the settings UI scripts: toggle switches, name entry and data deletion, value and zoom
 * sliders, and the control, frame-rate and graphics buttons. Each test builds the UI shape a
 * script expects, steps the engine so the script reads the saved PlayerPrefs, then clicks or sets
 * values and checks the saved values, engine settings and labels together. MakeToggle is internal
 * so that other test classes can build the same switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 2: settings.
public class SettingsTests : World
{
	// A toggle switch: a Button with a background, a label and the moving knob (child 2).
	internal static ToggleUI_script MakeToggle(SettingType type)
	{
		// The children must stay in this order: background 0, label 1 and knob 2, which Knob reads
		// by index.
		Button b = MakeUI<Button>(type + "Toggle");
		MakeUI<Image>("Background", b.transform);
		MakeUI<Text>("Label", b.transform);
		MakeUI<Image>("Knob", b.transform);
		ToggleUI_script t = b.gameObject.AddComponent<ToggleUI_script>();
		t.thisSettingType = type;
		return t;
	}

	static float Knob(ToggleUI_script t)
	{
		// The knob's x position encodes the state: -40 when the setting is on and 40 when it is
		// off.
		return t.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition.x;
	}

	[Fact]
	public void EachToggleSwitchesItsSettingAndKeepsIt()
	{
		// Auto is saved as on and BGM at 0.3 before the scene loads, so every toggle starts on.
		PlayerPrefs.SetInt("AutoEnabled", 1);
		PlayerPrefs.SetFloat("BGM_volume", 0.3f);
		ToggleUI_script[] toggles = null;
		AudioSource bgm = null;
		// The builder runs when "settings" loads, so the toggles exist only after LoadScene and a
		// step.
		EngineHost.RegisterScene("settings", 45, () =>
		{
			bgm = Make<AudioSource>("BGM");
			bgm.tag = "BGM";
			bgm.volume = 0.3f;
			toggles = new[] { MakeToggle(SettingType.Auto), MakeToggle(SettingType.Sound), MakeToggle(SettingType.BGM), MakeToggle(SettingType.GFX) };
		});
		SceneManager.LoadScene("settings");
		EngineHost.Step();
		Assert.All(toggles, t => Assert.True(t.on));
		Assert.All(toggles, t => Assert.Equal(-40f, Knob(t)));

		// One click each turns every setting off. Each switch then writes its own effect, checked
		// below one setting at a time.
		foreach (ToggleUI_script t in toggles)
			t.GetComponent<Button>().onClick.Invoke();
		EngineHost.Step(10);
		Assert.All(toggles, t => Assert.False(t.on));
		Assert.All(toggles, t => Assert.Equal(40f, Knob(t)));
		Assert.Equal(0, PlayerPrefs.GetInt("AutoEnabled"));
		// Sound off is saved as VolumeReverse 1 and mutes the AudioListener, so 1 means silent.
		Assert.Equal(1f, PlayerPrefs.GetFloat("VolumeReverse"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("BGM_volume"));
		Assert.Equal(0f, bgm.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("lowPowerMode"));
		// Low-power graphics set the fixed step to 1/30 of a second.
		Assert.Equal(1f / 30f, Time.fixedDeltaTime);

		// Opened again, every switch shows the saved setting.
		SceneManager.LoadScene("settings");
		// Loading the scene again rebuilds the toggles from the saved values, and they must all
		// show off.
		EngineHost.Step();
		Assert.All(toggles, t => Assert.False(t.on));
		Assert.All(toggles, t => Assert.Equal(40f, Knob(t)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NameIsSavedInCapitalsAndDeleteDataClearsIt()
	{
		// A camera tagged MainCamera is created before the script, since MainSettingScript wakes
		// next to it.
		Make<Camera>("Main Camera").tag = "MainCamera";
		MainSettingScript s = Make<MainSettingScript>();
		Text name = MakeUI<Text>("Name");
		s.NameObj = name.gameObject;
		s.InputFieldObj = MakeUI<InputField>("NameInput").gameObject;
		s.joystickButton = MakeUI<Image>("Joystick").gameObject;
		s.slowmo_speed = MakeUI<Image>("Slowmo");
		s.normal_speed = MakeUI<Image>("Normal");
		s.BatteryFullImg = MakeUI<Image>("BatteryFull");
		s.BatteryLowImg = MakeUI<Image>("BatteryLow");
		EngineHost.Step();
		// No name has been saved yet, so the label shows UNKNOWN.
		Assert.Equal("UNKNOWN", name.text);
		// The indicators show the state: slow-mo and full power on, the others dimmed.
		Assert.Equal(Color.white, s.slowmo_speed.color);
		Assert.Equal(Color.white, s.BatteryFullImg.color);
		// Dimmed images keep a partial alpha; the test accepts anything from 0.1 to 0.9.
		Assert.InRange(s.normal_speed.color.a, 0.1f, 0.9f);
		Assert.InRange(s.BatteryLowImg.color.a, 0.1f, 0.9f);

		Text typed = MakeUI<Text>("Typed");
		typed.text = "neo";
		// "neo" is stored and shown as "NEO".
		s.SetNewName(typed);
		EngineHost.Step();
		Assert.Equal("NEO", PlayerPrefs.GetString("name"));
		Assert.Equal("NEO", name.text);

		s.DeleteLocalData();
		EngineHost.Step();
		Assert.False(PlayerPrefs.HasKey("name"));
		// After the delete, the key is gone and the label is cleared to empty rather than reset to
		// UNKNOWN.
		Assert.Equal("", name.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SlidersShowTheirValuesAndTheZoomSliderSetsTheCamera()
	{
		PlayerPrefs.SetFloat("orthoSize", 10f);
		// The game camera: its control is switched off, since no level is loaded around it.
		new GameObject("ZoomButton");
		new GameObject("Player").tag = "Player";
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		CameraControl camControl = cam.gameObject.AddComponent<CameraControl>();
		// The camera control is disabled so that it cannot change its own size before the slider
		// does.
		camControl.enabled = false;

		Slider volume = MakeUI<Slider>("VolumeSlider");
		volume.maxValue = 2f;
		volume.value = 0.5f;
		// GenericSliderScript's texts are read in child order: 0 is the value, 2 the minimum and 3
		// the maximum.
		for (int i = 0; i < 4; i++)
			MakeUI<Text>("Text" + i, volume.transform);
		volume.gameObject.AddComponent<GenericSliderScript>();

		Slider zoom = MakeUI<Slider>("ZoomSlider");
		zoom.minValue = 8f;
		zoom.maxValue = 20f;
		CamControlSlider zoomScript = zoom.gameObject.AddComponent<CamControlSlider>();
		zoomScript.text = MakeUI<Text>("ZoomText", zoom.transform);
		// The listener forwards every value change to the zoom script, which has no parameter of
		// its own.
		zoom.onValueChanged.AddListener(v => zoomScript.SliderValueChanged());
		EngineHost.Step();

		Text[] texts = volume.GetComponentsInChildren<Text>();
		Assert.Equal("0.5", texts[0].text);
		Assert.Equal("0", texts[2].text);
		Assert.Equal("2", texts[3].text);
		// The saved orthoSize of 10 starts the zoom slider at 10, shown with two decimals as
		// "10.00".
		Assert.Equal(10f, zoom.value);
		Assert.Equal("CAMERA ZOOM: 10.00", zoomScript.text.text);

		volume.value = 1.25f;
		zoom.value = 14f;
		EngineHost.Step();
		Assert.Equal("1.25", texts[0].text);
		Assert.Equal("CAMERA ZOOM: 14.00", zoomScript.text.text);
		// Moving the zoom to 14 sets both the camera size and its minimum to 14, and saves 14 as
		// orthoSize.
		Assert.Equal(14f, camControl.camSize);
		Assert.Equal(14f, camControl.camSize_min);
		Assert.Equal(14f, PlayerPrefs.GetFloat("orthoSize"));
	}

	[Fact]
	public void ControlFrameRateAndGraphicsButtonsSwitchTheirSettings()
	{
		Button control = MakeUI<Button>("JoystickTap");
		MakeUI<Text>("Label", control.transform);
		GameObject joystickIcon = MakeUI<Image>("JoystickIcon", control.transform).gameObject;
		GameObject tapIcon = MakeUI<Image>("TapIcon", control.transform).gameObject;
		control.gameObject.AddComponent<joystick_tap_setting>();

		Button fps30 = MakeUI<Button>("30fps");
		fps30.gameObject.AddComponent<FrameRate>().framerate = FrameRate.FramerateChoice.THIRTY;
		Button fps60 = MakeUI<Button>("60fps");
		fps60.gameObject.AddComponent<FrameRate>().framerate = FrameRate.FramerateChoice.SIXTY;

		Button gfx = MakeUI<Button>("Graphics");
		Text gfxLabel = MakeUI<Text>("Label", gfx.transform);
		gfx.gameObject.AddComponent<Graphics_Setting>();
		EngineHost.Step();

		Text controlLabel = control.GetComponentInChildren<Text>();
		// With no joystick setting saved, the control button starts in tap-to-move mode and shows
		// only the tap icon.
		Assert.Equal("TAP TO MOVE", controlLabel.text);
		Assert.False(joystickIcon.activeSelf);
		Assert.True(tapIcon.activeSelf);
		Assert.Equal("GFX: HIGH", gfxLabel.text);

		control.onClick.Invoke();
		// One click saves joystick 1 and swaps both the label and the icons.
		Assert.Equal(1, PlayerPrefs.GetInt("joystick"));
		Assert.Equal("VIRTUAL JOYSTICK", controlLabel.text);
		Assert.True(joystickIcon.activeSelf);
		Assert.False(tapIcon.activeSelf);

		fps30.onClick.Invoke();
		// Each frame-rate button sets Application.targetFrameRate directly; the second click
		// overrides the first.
		Assert.Equal(30, Application.targetFrameRate);
		fps60.onClick.Invoke();
		Assert.Equal(60, Application.targetFrameRate);

		// Starting from HIGH, the graphics button switches to low power and relabels itself "GFX:
		// LOW".
		gfx.onClick.Invoke();
		Assert.Equal(1, PlayerPrefs.GetInt("lowPowerMode"));
		Assert.Equal("GFX: LOW", gfxLabel.text);
		Assert.Empty(EngineHost.Exceptions);
	}
}
