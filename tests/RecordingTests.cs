/*
 * Checks three recording helpers: the replay button hiding itself only on Android, the clean-UI
 * button clearing listed graphics and moving the recall text and sliders, and the rewind camera's
 * ring of captured frames. The frame test copies the ring just as it fills, then compares that
 * copy with the ring after it drops every other moment.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 36: recording mode (clean UI) and rewind frame capture.
public class RecordingTests : World
{
	[Fact]
	public void ReplayButtonHidesOnAndroidOnly()
	{
		// This button is created before the platform is switched and stays active, while the one
		// created afterwards hides. So the platform is read when each button is created.
		GameObject desktop = UI("Replay", null, typeof(Image), typeof(Button), typeof(ReplayButton_script));
		EngineHost.SetPlatform(RuntimePlatform.Android);
		GameObject android = UI("Replay", null, typeof(Image), typeof(Button), typeof(ReplayButton_script));
		Assert.True(desktop.activeSelf);
		Assert.False(android.activeSelf);
	}

	[Fact]
	public void CleanUIButtonHidesTheListedGraphicsAndWidensTheSliders()
	{
		Canvas canvas = MakeUI<Canvas>("Canvas");
		Image pauseIcon = MakeUI<Image>("pause", canvas.transform);
		Image rewindIcon = MakeUI<Image>("rewind", canvas.transform);
		Text recallText = MakeUI<Text>("recallText", canvas.transform);
		RectTransform slider0 = MakeUI<Slider>("slider0", canvas.transform).GetComponent<RectTransform>();
		RectTransform slider1 = MakeUI<Slider>("slider1", canvas.transform).GetComponent<RectTransform>();
		pc_recording_mode mode = Make<pc_recording_mode>("recordingMode", canvas.transform);
		mode.hide_img_comps = new[] { pauseIcon, rewindIcon };
		mode.recallTextComp = recallText;
		mode.slider0 = slider0;
		mode.slider1 = slider1;
		// One step runs the components' start-up before the button is pressed.
		EngineHost.Step();

		// Each listed image must end both disabled and fully transparent.
		mode.CleanUI_Button();

		foreach (Image img in new[] { pauseIcon, rewindIcon })
		{
			Assert.False(img.enabled);
			Assert.Equal(Color.clear, img.color);
		}
		// The recall text is moved far outside any screen rather than disabled.
		Assert.Equal(new Vector2(10000f, 10000f), recallText.GetComponent<RectTransform>().anchoredPosition);
		// The two sliders are placed symmetrically at x = -300 and 300 and both resized to 500 by
		// 40.
		Assert.Equal(new Vector2(-300f, 75f), slider0.anchoredPosition);
		Assert.Equal(new Vector2(300f, 75f), slider1.anchoredPosition);
		Assert.Equal(new Vector2(500f, 40f), slider0.sizeDelta);
		Assert.Equal(new Vector2(500f, 40f), slider1.sizeDelta);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FrameCaptureFillsItsRingThenHalvesItsTimeResolution()
	{
		Camera main = Make<Camera>("Main Camera");
		main.tag = "MainCamera";
		// An off-centre position and tilt make the copy onto the capture camera detectable.
		main.transform.position = new Vector3(3f, 20f, -4f);
		main.transform.rotation = Quaternion.Euler(60f, 45f, 0f);
		Camera capture = Make<Camera>("RewindCam");
		RewindScreenshotObj shots = capture.gameObject.AddComponent<RewindScreenshotObj>();
		// Every captured texture must match this 64 by 36 render target.
		shots.thisCamRT = new RenderTexture(64, 36, 24);

		// Nothing is taken in the first 5 seconds.
		EngineHost.Step(240);
		Assert.Null(shots.textureArray[0]);

		// The ring is copied once slot 238 is filled, so the pictures from before the halving can
		// be compared with it.
		StepUntil(() => shots.textureArray[238] != null, 2000);
		Texture2D[] taken = (Texture2D[])shots.textureArray.Clone();
		// Slot 239 getting a time marks the ring as full.
		StepUntil(() => shots.numArray[239] > 0f, 20);

		Assert.Same(shots.thisCamRT, capture.targetTexture);
		Assert.Equal(main.transform.position, capture.transform.position);
		Assert.Equal(14f, capture.orthographicSize);
		foreach (Texture2D tex in shots.textureArray)
		{
			Assert.Equal(64, tex.width);
			Assert.Equal(36, tex.height);
		}
		// The full ring keeps every other moment (0.03 s apart each), each with its picture: its first half now runs
		// 0.03, 0.09, ... 7.17.
		Assert.Equal(0.09f, shots.numArray[1], 3);
		Assert.Same(taken[2], shots.textureArray[1]);
		Assert.Equal(7.17f, shots.numArray[119], 3);
		Assert.Same(taken[238], shots.textureArray[119]);
		// The pictures of the moments let go are released.
		Assert.True(taken[1] == null && taken[237] == null && taken[2] != null);

		// The next shot goes in the middle, 0.06 s later; the frames before it are the ones kept.
		StepUntil(() => shots.numArray[120] > 7.2f, 20);
		Assert.Equal(7.26f, shots.numArray[120], 3);
		// textureArray_omitNew must reach 120 entries, starting with the ring's first picture.
		StepUntil(() => shots.textureArray_omitNew.Length == 120, 20);
		Assert.Same(shots.textureArray[0], shots.textureArray_omitNew[0]);
		Assert.Empty(EngineHost.Exceptions);
	}
}
