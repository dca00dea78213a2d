/*
 * Three tests: Fire3 in the intro loads the loading screen and stores the first level's number,
 * the tutorial's opening shows only until BackToReality ends it and stays gone when the scene
 * loads again, and a tutorial image pauses time, blurs the camera while the player stands in its
 * trigger, then its close button undoes all of it and switches the image's object off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Job 26: intro and tutorials.
public class IntroTutorialTests : World
{
	[Fact]
	public void IntroButtonStartsTheFirstLevel()
	{
		// Registered with no builder: the test checks only that this scene becomes active.
		EngineHost.RegisterScene("loadingScreen", 1);
		Intro_text intro = Make<Intro_text>("Intro_text");
		Conveyor_hack_button conveyor = Make<Conveyor_hack_button>("Conveyor_hack_button");
		conveyor.intro_text_script = intro;
		EngineHost.Step();

		EngineHost.SetButton("Fire3", true);
		EngineHost.Step(2);

		Assert.Equal("loadingScreen", SceneManager.GetActiveScene().name);
		// The value stored for the first level is 2.
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TutorialLevelShowsTheStartOnlyUntilItIsLeft()
	{
		GameObject startFolder = null, playable = null;
		EngineHost.RegisterScene("Tutorial", 2, () => {
			start_script start = Make<start_script>("StartFolder");
			startFolder = start.gameObject;
			start.startCam = new GameObject("StartCam");
			playable = new GameObject("PlayableFolder");
			start.playableFolder = playable;
			Tutorial_Level_script level = Make<Tutorial_Level_script>();
			level.StartFolder = startFolder;
			level.PlayableFolder = playable;
		});

		SceneManager.LoadScene("Tutorial");
		EngineHost.Step();
		Assert.True(startFolder.activeSelf);
		Assert.False(playable.activeSelf);
		// While the opening plays, time runs at a tenth of normal speed.
		Assert.Equal(0.1f, Time.timeScale);

		// The start's set piece ends (MetatronParent calls this).
		startFolder.GetComponent<start_script>().BackToReality();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(startFolder.activeSelf);
		Assert.True(playable.activeSelf);

		// Loading the scene again must skip the opening, so the fact that it was left carries over
		// the reload.
		SceneManager.LoadScene("Tutorial");
		EngineHost.Step();
		Assert.False(startFolder.activeSelf);
		Assert.True(playable.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TutorialImageShowsOnEntryAndClosesOnItsButton()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		Blur blur = cam.AddComponent<Blur>();
		blur.enabled = false;

		tutorial_image_script tuto = Make<tutorial_image_script>("TutorialImage");
		tuto.transform.position = new Vector3(5, 0, 0);
		// Trigger volume at (5, 0, 0); the player is moved into it later.
		tuto.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Canvas canvas = MakeUI<Canvas>("TutorialCanvas");
		tuto.canvas_obj = canvas.gameObject;
		tuto.tut_img_comp = MakeUI<Image>("TutorialImage", canvas.transform);
		tuto.frame_img_comp = MakeUI<Image>("Frame", canvas.transform);
		Button close = MakeUI<Button>("Close", canvas.transform);
		close.onClick.AddListener(tuto.ExitTutorialMenu);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<CapsuleCollider>();
		// A kinematic rigidbody on the player lets it set off the trigger without physics moving
		// it.
		player.AddComponent<Rigidbody>().isKinematic = true;
		EngineHost.Step();
		Assert.False(canvas.gameObject.activeSelf);

		player.transform.position = new Vector3(5, 0, 0);
		EngineHost.Step();
		Assert.True(canvas.gameObject.activeSelf);
		// Entering the trigger stops time entirely and turns the camera blur on.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(blur.enabled);
		// The image still fades in with time scale at 0.
		StepUntil(() => tuto.tut_img_comp.color.a > 0.95f, 200);

		// Invoked with no step after it, so every restore happens within the close call.
		close.onClick.Invoke();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(canvas.gameObject.activeSelf);
		Assert.False(blur.enabled);
		Assert.False(tuto.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
