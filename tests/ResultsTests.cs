/*
 * Checks that the achievements panel and the pause panel turn a level's saved results into check
 * sprites, power colours and texts. The saved results are escape, hard-mode escape, undetected,
 * and a personal record compared with a par of 90. Each scene is registered at a build index one
 * above its level number, and the keys used end in that level number. The achievements test
 * changes keys while running and steps, without reloading, to see the panel follow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 7: per-level results — the achievements panel and the pause panel's stats from the saved results.
public class ResultsTests : World
{
	/// <summary>
	/// Powers show full alpha when lit and 0.15 alpha when locked.
	/// </summary>
	static readonly Color Lit = new Color(1, 1, 1, 1), Locked = new Color(1, 1, 1, 0.15f);
	/// <summary>
	/// Two distinct sprite instances let the asserts tell which one each check received.
	/// </summary>
	readonly Sprite Achieved = new Sprite(), NotAchieved = new Sprite();

	static Image Img(string name, Transform parent) { return MakeUI<Image>(name, parent); }

	static Sprite[] Checks(params GameObject[] checks)
	{
		// Check sprites are read in a fixed order, so one array compare covers all four checks.
		return System.Array.ConvertAll(checks, g => g.GetComponent<Image>().sprite);
	}

	static Color[] Powers(params GameObject[] powers)
	{
		return System.Array.ConvertAll(powers, g => g.GetComponent<Image>().color);
	}

	[Fact]
	public void AchievementsTickTheSavedResultsAndUnlockPowers()
	{
		// Level 3 (build index 4): escaped in hard mode, under par, seen by the guards.
		PlayerPrefs.SetInt("escaped_level3", 1);
		PlayerPrefs.SetInt("escaped_level_hardmode3", 1);
		PlayerPrefs.SetFloat("personalRecord_3", 80f);
		Achievements ach = null;
		// The scene's build index is 4, and the test expects the level to read as 3.
		EngineHost.RegisterScene("level3", 4, () => {
			new GameObject("Times") { tag = "Times" }.AddComponent<Level_Times>();
			ach = MakeUI<Achievements>("Achievements");
			Transform t = ach.transform;
			ach.timeString_file = new TextAsset("times");
			ach.escape_check = Img("Escape", t).gameObject;
			ach.undetected_check = Img("Undetected", t).gameObject;
			ach.less_than_check = Img("Under", t).gameObject;
			ach.hardMode_check = Img("Hard", t).gameObject;
			ach.less_than_text_obj = MakeUI<Text>("UnderText", t).gameObject;
			ach.achieved_sprite = Achieved;
			ach.notAchieved_sprite = NotAchieved;
			ach.slowmo = Img("Slowmo", t).gameObject;
			ach.decoy = Img("Decoy", t).gameObject;
			ach.rewind = Img("Rewind", t).gameObject;
		});
		SceneManager.LoadScene("level3");
		EngineHost.Step();

		Assert.Equal(3, ach.level);
		// With a par of 90, the under-par text reads "UNDER 90.00".
		Assert.Equal("UNDER 90.00", ach.less_than_text_obj.GetComponent<Text>().text);
		Assert.Equal(new[] { Achieved, NotAchieved, Achieved, Achieved },
			Checks(ach.escape_check, ach.undetected_check, ach.less_than_check, ach.hardMode_check));
		Assert.Equal(new[] { Lit, Lit, Locked }, Powers(ach.slowmo, ach.decoy, ach.rewind));

		// Undetected too: all three powers.
		PlayerPrefs.SetInt("undetected3", 1);
		// The next step already shows the new undetected key, so the panel rereads the saved
		// results while running.
		EngineHost.Step();
		Assert.Same(Achieved, ach.undetected_check.GetComponent<Image>().sprite);
		Assert.Equal(new[] { Lit, Lit, Lit }, Powers(ach.slowmo, ach.decoy, ach.rewind));

		// No record (0) is not under par, and a record over par neither.
		PlayerPrefs.DeleteKey("personalRecord_3");
		PlayerPrefs.SetInt("undetected3", 0);
		EngineHost.Step();
		Assert.Same(NotAchieved, ach.less_than_check.GetComponent<Image>().sprite);
		Assert.Equal(new[] { Lit, Locked, Locked }, Powers(ach.slowmo, ach.decoy, ach.rewind));
		// 95 is over the par of 90, so the under-par check stays unachieved.
		PlayerPrefs.SetFloat("personalRecord_3", 95f);
		EngineHost.Step();
		Assert.Same(NotAchieved, ach.less_than_check.GetComponent<Image>().sprite);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PausePanelShowsTheLevelsStats()
	{
		// Level 2 (build index 3): escaped and undetected, record over par, not in hard mode.
		PlayerPrefs.SetInt("escaped_level2", 1);
		PlayerPrefs.SetInt("undetected2", 1);
		// A record of 95.5 must be shown with two decimals as "95.50", and it is over par.
		PlayerPrefs.SetFloat("personalRecord_2", 95.5f);
		PausePanel_script pause = null;
		EngineHost.RegisterScene("level2", 3, () => {
			new GameObject("Times") { tag = "Times" }.AddComponent<Level_Times>();
			UI_script ui = MakeUI<UI_script>("UI");
			ui.gameObject.tag = "UI";
			pause = MakeUI<PausePanel_script>("PausePanel", ui.transform);
			ui.pausePanel = pause.gameObject;
			Transform t = pause.transform;
			pause.levelText_obj = MakeUI<Text>("Level", t).gameObject;
			pause.recordTime_obj = MakeUI<Text>("Record", t).gameObject;
			pause.worldRank_obj = MakeUI<Text>("Rank", t).gameObject;
			pause.under_time_obj = MakeUI<Text>("UnderTime", t).gameObject;
			pause.escaped_obj = Img("Escape", t).gameObject;
			pause.undetected_obj = Img("Undetected", t).gameObject;
			pause.under_obj = Img("Under", t).gameObject;
			pause.hardMode_obj = Img("Hard", t).gameObject;
			pause.achieved_sprite = Achieved;
			pause.notAchieved_sprite = NotAchieved;
			pause.slowmo = Img("Slowmo", t).gameObject;
			pause.decoy = Img("Decoy", t).gameObject;
			pause.rewind = Img("Rewind", t).gameObject;
		});
		// No step follows the load, so the test expects the panel to be filled while the scene
		// loads.
		SceneManager.LoadScene("level2");

		Assert.Equal("LEVEL 2", pause.levelText_obj.GetComponent<Text>().text);
		Assert.Equal("95.50", pause.recordTime_obj.GetComponent<Text>().text);
		Assert.Equal("UNDER 90.00", pause.under_time_obj.GetComponent<Text>().text);
		Assert.Equal(new[] { Achieved, Achieved, NotAchieved, NotAchieved },
			Checks(pause.escaped_obj, pause.undetected_obj, pause.under_obj, pause.hardMode_obj));
		Assert.Equal(new[] { Lit, Lit, Locked }, Powers(pause.slowmo, pause.decoy, pause.rewind));
		Assert.Empty(EngineHost.Exceptions);
	}
}
