using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 20: level end — exit door records, end goal, gems, timer.
public class LevelEndTests : World
{
	// Zone 3 as its split scene holds it: Scene3 > Level > [EndParent > End (pipe, ring, exit door),
	// StartDoorParent > start door]; the start door at x = -5, the exit at x = 5.
	static void Zone3()
	{
		GameObject level = Child("Level", new GameObject("Scene3").transform);
		GameObject endObj = Child("End", Child("EndParent", level.transform).transform, typeof(MeshRenderer));
		endObj.transform.position = new Vector3(5, 0, 0);
		GameObject pipe = Child("Pipe", endObj.transform);
		Child("Ring", endObj.transform);
		Child("ExitDoor", endObj.transform).AddComponent<doorScript>();
		GameObject start = Child("StartDoor", Child("StartDoorParent", level.transform).transform);
		start.transform.position = new Vector3(-5, 0, 0);
		start.AddComponent<doorScript>().NoLockNeeded = true;

		endObj.GetComponent<MeshRenderer>().material = new Material();
		LevelEnd_continuous end = endObj.AddComponent<LevelEnd_continuous>();
		end.greenMats = new MeshRenderer[] { endObj.GetComponent<MeshRenderer>() };
		end.pipeParent = pipe;
	}

	// Walking through a zone from its start door out of its exit door saves the zone's time and flags, which
	// the start menu's zone list shows as the time and rank.
	[Fact]
	public void LeavingThroughTheExitDoorRecordsTheZone()
	{
		EngineHost.RegisterScene("split_3", 23, Zone3);
		Level l = Level.Build();
		SceneManager.LoadScene("split_3", LoadSceneMode.Additive);
		l.input.raycastPoint = new Vector3(-8, 1, 0);
		EngineHost.Step(150);
		Assert.False(PlayerPrefs.HasKey("3_escaped"));

		l.input.raycastPoint = new Vector3(8, 1, 0);
		StepUntil(() => PlayerPrefs.HasKey("3_escaped"), 300);
		Assert.InRange(PlayerPrefs.GetFloat("zone_3_time"), 2.6f, 3.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("3_undetected"));
		Assert.Equal(1, PlayerPrefs.GetInt("3_perfectHacking"));

		SceneManager.LoadScene("startMenu");
		EngineHost.Step();
		Text levelNum = new GameObject("LevelNum", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		levelNum.text = "3";
		StartMenu_Time record = new GameObject("Time", typeof(RectTransform), typeof(Text)).AddComponent<StartMenu_Time>();
		record.levelNumText = levelNum;
		record.escaped_img = new GameObject("Escaped", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		record.undetected_img = new GameObject("Undetected", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		record.hacking_img = new GameObject("Hacking", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		record.UpdateTimeRecordText();
		Assert.Matches(@"^0:0[23]:\d\d -  \[S\] RANK$", record.GetComponent<Text>().text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A memory level's exit has no ring, and its first two children go, yet it sets up like any other.
	[Fact]
	public void AMemoryLevelsExitSetsUp()
	{
		EngineHost.RegisterScene("split_3", 23, Zone3);
		Level.Build(null, "memory_1");
		SceneManager.LoadScene("split_3", LoadSceneMode.Additive);
		EngineHost.Step(5);
		Assert.Equal("ExitDoor", Object.FindObjectOfType<LevelEnd_continuous>().transform.GetChild(0).name);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Picking up a gem on the way adds 10 gems; reaching the unlocked end goal ends the level and records the
	// better time and the level's results.
	[Fact]
	public void ReachingTheEndGoalRecordsTheLevel()
	{
		PlayerPrefs.SetFloat("personalRecord_1", 50);
		Text gemText = null, timerText = null;
		EndGoal goal = null;
		Level l = Level.Build(x => {
			gemText = Child("Gems", x.canvas.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			gemText.gameObject.AddComponent<Gem_UI_text>();
			timerText = Child("Timer", x.canvas.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			timerText.gameObject.AddComponent<timer>();

			GameObject gem = new GameObject("Gem", typeof(SphereCollider), typeof(AudioSource));
			gem.transform.position = new Vector3(3, 1, 0);
			gem.GetComponent<SphereCollider>().isTrigger = true;
			gemScript g = gem.AddComponent<gemScript>();
			g.gemUI_textComp = gemText;
			g.gemSound = gem.GetComponent<AudioSource>();

			GameObject end = new GameObject("EndGoal", typeof(BoxCollider));
			end.tag = "End";
			end.transform.position = new Vector3(6, 1, 0);
			goal = end.AddComponent<EndGoal>();
			goal.unlocked = true;
			goal.pipeParent = Child("Pipe", end.transform);
			goal.EndAudio_obj = Child("EndAudio", end.transform, typeof(AudioSource));
			goal.EndAudio_obj.GetComponent<AudioSource>().clip = AudioClip.Create("end", 44100, 1, 44100, false);
		});
		Assert.Equal("0", gemText.text);

		l.input.raycastPoint = new Vector3(8, 1, 0);
		StepUntil(() => l.input.levelEnded, 300);
		EngineHost.Step();
		Assert.Equal("10", gemText.text);
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		Assert.True(goal.EndAudio_obj.GetComponent<AudioSource>().isPlaying);
		float time = PlayerPrefs.GetFloat("personalRecord_1");
		Assert.InRange(time, 1f, 2f);
		Assert.Equal(time.ToString("N2"), timerText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("escaped_level1"));
		Assert.Equal(1, PlayerPrefs.GetInt("undetected1"));
		Assert.Equal(1, PlayerPrefs.GetInt("less_than1"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
