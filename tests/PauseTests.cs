/*
 * Checks that pausing a built level stops time and the play timer, fills the pause panel with the
 * level's stats and hides HUD graphics, and that resuming restores each of them. It also checks
 * that moving to the next or previous level shifts the saved "combinedLoadPoint" by one and
 * reloads "CombineTest" with time running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 21: pause and HUD — pause, resume, next and previous level.
public class PauseTests : World
{
	// Pausing stops time and the play timer, shows the pause panel with the level's stats, hides the hack
	// button and clears the Pause_Opacity images; resuming undoes it all.
	[Fact]
	public void PauseFreezesTheLevelAndResumeGoesOn()
	{
		// These are declared outside the build callback so the callback can hand the objects it
		// creates back to the test.
		Text timerText = null;
		PausePanel_script panel = null;
		Image faded = null;
		Level l = Level.Build(x => {
			// Both tests here that expect "UNDER 90.00" create a Level_Times object tagged
			// "Times".
			new GameObject("LevelTimes", typeof(Level_Times)).tag = "Times";
			timerText = UI("Timer", x.canvas.transform, typeof(Text)).GetComponent<Text>();
			timerText.gameObject.AddComponent<timer>();
			x.hack.gameObject.AddComponent<HackButtonOpacity>();
			faded = UI("Faded", x.canvas.transform, typeof(Image), typeof(Pause_Opacity)).GetComponent<Image>();
			// The red marks the image's own colour: pausing must turn it clear, and resuming must
			// bring red back, so the colour has to be kept across the pause.
			faded.color = Color.red;

			Transform p = x.ui.pausePanel.transform;
			panel = x.ui.pausePanel.AddComponent<PausePanel_script>();
			panel.levelText_obj = UI("LevelText", p, typeof(Text));
			panel.recordTime_obj = UI("Record", p, typeof(Text));
			panel.worldRank_obj = UI("Rank", p, typeof(Text));
			panel.under_time_obj = UI("UnderTime", p, typeof(Text));
			panel.escaped_obj = UI("Escaped", p, typeof(Image));
			panel.undetected_obj = UI("Undetected", p, typeof(Image));
			panel.under_obj = UI("Under", p, typeof(Image));
			panel.hardMode_obj = UI("HardMode", p, typeof(Image));
			panel.slowmo = UI("Slowmo", p, typeof(Image));
			panel.decoy = UI("Decoy", p, typeof(Image));
			panel.rewind = UI("Rewind", p, typeof(Image));
		});
		Image hackImage = l.hack.GetComponent<Image>();
		// 100 steps let the timer run and show the hack button before the pause.
		EngineHost.Step(100);
		Assert.True(hackImage.enabled);

		l.ui.Pause_Game();
		EngineHost.Step();
		// The text is read one step after pausing, and 100 more steps must leave it unchanged,
		// which shows the timer stopped rather than slowed.
		string frozen = timerText.text;
		EngineHost.Step(100);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(frozen, timerText.text);
		Assert.True(l.ui.pausePanel.activeSelf);
		Assert.Equal("LEVEL 1", panel.levelText_obj.GetComponent<Text>().text);
		Assert.Equal("UNDER 90.00", panel.under_time_obj.GetComponent<Text>().text);
		Assert.False(hackImage.enabled);
		Assert.Equal(Color.clear, faded.color);

		l.ui.UnPause_Game();
		EngineHost.Step(50);
		Assert.Equal(1f, Time.timeScale);
		// After resuming, 50 steps must move the timer past the frozen value.
		Assert.NotEqual(frozen, timerText.text);
		Assert.False(l.ui.pausePanel.activeSelf);
		Assert.True(hackImage.enabled);
		Assert.Equal(Color.red, faded.color);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Next and previous level move the saved load point by one and reload the combined level.
	[Fact]
	public void NextAndPreviousLevelMoveTheLoadPoint()
	{
		// The load point starts at 3, so the next level is expected to save 4 and the previous
		// level 3 again.
		PlayerPrefs.SetInt("combinedLoadPoint", 3);
		Level l = Level.Build();
		l.ui.Pause_Game();
		// NextLevel is called while paused, and the test expects timeScale back at 1 after the
		// reload.
		l.input.NextLevel();
		EngineHost.Step();
		Assert.Equal(4, PlayerPrefs.GetInt("combinedLoadPoint"));
		Assert.Equal("CombineTest", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);

		// A fresh level is built after the reload before PrevLevel is called.
		l = Level.Build();
		l.input.PrevLevel();
		EngineHost.Step();
		Assert.Equal(3, PlayerPrefs.GetInt("combinedLoadPoint"));
		Assert.Equal("CombineTest", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Exceptions);
	}
}
