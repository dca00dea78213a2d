using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 15: rewind brings the player, the enemies and the intro timer back to where they were.
public class RewindTests : World
{
	[Fact]
	public void RewindReturnsPlayerEnemyAndTimerToTheStartThenNeedsToRecharge()
	{
		enemySc enemy = null;
		Text timer = null;
		Level l = Level.Build(lv =>
		{
			enemy = Level.Enemy(new Vector3(-10, 1, 10), new Vector3(10, 1, 10));
			timer = new GameObject("IntroTimer", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			timer.transform.SetParent(lv.canvas.transform, false);
			timer.gameObject.AddComponent<introTimer>();
		});
		Vector3 playerStart = l.player.transform.position, enemyStart = enemy.transform.position;
		Image meter = l.rewindButton.transform.GetChild(1).GetComponent<Image>();

		// Walk away for three seconds while the robot patrols.
		Vector3 screen = l.cam.WorldToScreenPoint(new Vector3(6, 0.05f, -6));
		EngineHost.SetTouches(new Touch { position = screen, phase = TouchPhase.Began });
		EngineHost.Step();
		EngineHost.SetTouches();
		EngineHost.Step(150);
		Assert.True(Vector3.Distance(l.player.transform.position, playerStart) > 5f);
		Assert.True(Vector3.Distance(enemy.transform.position, enemyStart) > 1f, "enemy stayed at " + enemyStart);
		Assert.Equal("03:0", timer.text.Substring(0, 4));

		// Rewind, drag both sliders (player and world) all the way back, and leave the rewind.
		l.rewindButton.onClick.Invoke();
		EngineHost.Step(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(l.recallSlider.gameObject.activeSelf && l.recallSlider2.gameObject.activeSelf);
		l.recallSlider.value = 0;
		l.recallSlider2.value = 0;
		EngineHost.Step(20);
		Assert.Equal("8.5s", l.recallSlider.GetComponentInChildren<RecallSliderAmountText>().GetComponent<Text>().text);
		Assert.True(Vector3.Distance(l.player.transform.position, playerStart) < 0.01f);
		Assert.True(Vector3.Distance(enemy.transform.position, enemyStart) < 0.05f);
		Assert.Equal("00:00", timer.text);
		l.rewindButton.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(l.recallSlider.gameObject.activeSelf);

		// The meter is spent: a press does nothing until it has recharged (10 s).
		EngineHost.Step(50);
		Assert.InRange(meter.fillAmount, 0.05f, 0.15f);
		l.rewindButton.onClick.Invoke();
		EngineHost.Step();
		Assert.False(l.input.recalling);
		EngineHost.Step(450);
		l.rewindButton.onClick.Invoke();
		EngineHost.Step();
		Assert.True(l.input.recalling);
		Assert.Empty(EngineHost.Exceptions);
	}

	// During the boss's robot dance (the boss checkpoint sets it) the rewind key does nothing, even with the
	// meter full: the game neither freezes nor enters a rewind it could not leave.
	[Fact]
	public void TheRewindKeyDoesNothingDuringTheRobotDance()
	{
		Level l = Level.Build();
		l.input.robotDanceBool = true;
		EngineHost.Step(550);
		EngineHost.SetButton("Fire3", true);
		EngineHost.Step();
		EngineHost.SetButton("Fire3", false);
		EngineHost.Step(5);
		Assert.False(l.input.recalling);
		Assert.Equal(1f, Time.timeScale);
	}

	// Input_script keeps one rewind entry a fixed step: 60 a second, 30 once the GFX switch sets low power.
	[Fact]
	public void RewindHistoryKeepsSixtyEntriesASecondAndThirtyInLowPowerMode()
	{
		ToggleUI_script gfx = null;
		Level l = Level.Build(lv => gfx = SettingsTests.MakeToggle(SettingType.GFX));
		Assert.Equal(60, EntriesInASecond(l));

		gfx.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(30, EntriesInASecond(l));
	}

	// Numbers the history's entries, plays a second and reads how far they moved.
	static int EntriesInASecond(Level l)
	{
		Vector3[] past = l.input.playerPastPositions;
		for (int i = 0; i < past.Length; i++)
			past[i] = new Vector3(i, 0, 0);
		EngineHost.Step(50);
		return (int)past[0].x;
	}
}
