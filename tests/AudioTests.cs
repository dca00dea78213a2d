/*
 * Drives music and ambience through EngineHost. One test registers two scenes that each build a
 * looping BGM player and checks that a single player survives repeated loads. The other steps
 * Ambience_B and watches its two sources hand over to each other. Both end by checking that no
 * frame threw.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 30: audio.
public class AudioTests : World
{
	static AudioClip Clip(string name, float seconds)
	{
		// The sample count is seconds times 44100, so a 120-second clip has 5,292,000 samples per
		// channel.
		return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
	}

	// Every scene holds its own music player, kept across loads.
	static AudioSource MakeMusic(string sceneName)
	{
		AudioSource music = Make<AudioSource>("BGM " + sceneName);
		music.tag = "BGM";
		music.loop = true;
		music.clip = Clip("theme", 120f);
		music.gameObject.AddComponent<AudioDestroySetting>();
		music.gameObject.AddComponent<BGM_Manager>();
		return music;
	}

	[Fact]
	public void OneMusicPlayerPlaysOnAcrossSceneLoads()
	{
		EngineHost.RegisterScene("startMenu", 1, () => MakeMusic("startMenu"));
		EngineHost.RegisterScene("level", 2, () => MakeMusic("level"));
		SceneManager.LoadScene("startMenu");
		EngineHost.Step(100);
		AudioSource first = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();

		SceneManager.LoadScene("level");
		EngineHost.Step(2);
		SceneManager.LoadScene("startMenu");
		EngineHost.Step(2);

		GameObject[] players = GameObject.FindGameObjectsWithTag("BGM");
		Assert.Single(players);
		// The same object, still playing and past 2 seconds, means the first player was kept
		// rather than restarted, and the copies the reloaded scenes built are gone.
		Assert.Same(first.gameObject, players[0]);
		Assert.True(first.isPlaying);
		Assert.True(first.time > 2f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AmbienceCrossfadesBetweenItsTwoSources()
	{
		Ambience_B ambience = Make<Ambience_B>("AudioFolder");
		ambience.asourceA = ambience.gameObject.AddComponent<AudioSource>();
		ambience.asourceB = ambience.gameObject.AddComponent<AudioSource>();
		// Neither source may start on its own, so any playing seen later comes from Ambience_B.
		ambience.asourceA.playOnAwake = ambience.asourceB.playOnAwake = false;
		ambience.asourceA.clip = ambience.asourceB.clip = Clip("ambience", 20f);
		EngineHost.Step();
		Assert.True(ambience.asourceA.isPlaying);
		Assert.False(ambience.asourceB.isPlaying);
		Assert.Equal(0.15f, ambience.asourceA.volume);

		// B starts once A is within 8 seconds of its end, and A fades into B.
		StepUntil(() => ambience.asourceB.isPlaying);
		// The clip lasts 20 seconds, so B starting within 8 seconds of A's end means A is past 12.
		Assert.True(ambience.asourceA.time > 12f);
		EngineHost.Step(200);
		Assert.True(ambience.asourceA.volume < 0.15f);
		Assert.True(ambience.asourceB.volume > ambience.asourceA.volume);

		// A ends; near B's end A starts again and B fades out.
		StepUntil(() => !ambience.asourceA.isPlaying);
		StepUntil(() => ambience.asourceA.isPlaying);
		float bVolume = ambience.asourceB.volume;
		EngineHost.Step(50);
		Assert.True(ambience.asourceB.volume < bVolume);

		ambience.StopAmbience();
		EngineHost.Step();
		Assert.False(ambience.asourceA.isPlaying || ambience.asourceB.isPlaying);
		Assert.Empty(EngineHost.Exceptions);
	}
}
