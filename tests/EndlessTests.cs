/*
 * Builds an endless level whose two terminals share one counter text and one record text, seeds a
 * saved best of 1, then marks each terminal as unlocked in turn. The checks follow the count
 * rising by one per terminal, holding still on later frames, and the saved best changing only once
 * the count goes past it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 25: endless mode's terminal count and best score.
public class EndlessTests : World
{
	// A terminal of the endless level (tag Collectible, in the level's Scene folder) with its endless-mode counter:
	// children 0 lock sprite, 1 transfer dot, then its hack sprite, spinner and sounds.
	static SecurityTerminal Terminal(Transform scene, Vector3 pos, Text counter, Text record)
	{
		GameObject t = Child("Terminal", scene, typeof(LineRenderer));
		t.tag = "Collectible";
		t.transform.position = pos;
		Child("Lock", t.transform, typeof(SpriteRenderer));
		Child("TransferDot", t.transform, typeof(SpriteRenderer));
		SecurityTerminal s = t.AddComponent<SecurityTerminal>();
		s.hackSprite = Child("HackSprite", t.transform, typeof(SpriteRenderer));
		s.spinningObj = Child("Spinner", t.transform);
		s.audio_engage = Child("Engage", t.transform, typeof(AudioSource));
		s.audio_loop = Child("Loop", t.transform, typeof(AudioSource));
		s.audio_done = Child("Done", t.transform, typeof(AudioSource));
		s.AI_text_obj = Child("AIText", t.transform, typeof(RectTransform), typeof(Text));
		s.lockImage = Child("LockImage", t.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		s.percentageText = Child("Percent", t.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		s.hackLine_mat = new Material();
		// Both terminals get the same counter and record, so their hacks add up in one running
		// total.
		SecurityTerminal_Infinite inf = t.AddComponent<SecurityTerminal_Infinite>();
		inf.infiniteTextComp = counter;
		inf.record = record;
		return s;
	}

	[Fact]
	public void EachHackedTerminalCountsAndOnlyABetterRunIsSaved()
	{
		// The best saved before the level is built is what the record text shows after the first
		// frame.
		PlayerPrefs.SetInt("InfiniteCount", 1);
		GameObject circle = new GameObject("LineRenderer_obj", typeof(LineRenderer));
		// Registered under this name before the level is built, so a lookup of the prefab by name
		// finds it.
		EngineHost.RegisterPrefab("LineRenderer_obj", circle);
		SecurityTerminal a = null, b = null;
		Text counter = null, record = null;
		Level.Build(l => {
			counter = Child("TerminalCount", l.canvas.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			counter.text = "0";
			record = Child("Record", l.canvas.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			GameObject scene = new GameObject("Scene_infinite");
			a = Terminal(scene.transform, new Vector3(12, 1, 0), counter, record);
			b = Terminal(scene.transform, new Vector3(-12, 1, 0), counter, record);
		});
		EngineHost.Step();
		Assert.EndsWith(": 1", record.text);

		// The first terminal's grid game is won (SecurityTerminal sets this when it is).
		a.unlocked = true;
		EngineHost.Step();
		Assert.Equal("1", counter.text);
		// A count of 1 only equals the saved best, so it stays 1; the second terminal's count of 2
		// is the first to be saved.
		Assert.Equal(1, PlayerPrefs.GetInt("InfiniteCount"));
		// Further frames with the flag still set must not count the same terminal again.
		EngineHost.Step(5);
		Assert.Equal("1", counter.text);

		b.unlocked = true;
		EngineHost.Step();
		Assert.Equal("2", counter.text);
		Assert.Equal(2, PlayerPrefs.GetInt("InfiniteCount"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
