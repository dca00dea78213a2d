using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 19: checkpoints and the streamed world (split scenes around the player).
public class CheckpointTests : World
{
	// Checkpoints 0-3 (trigger boxes) at x = -15, -5, 5, 15, and the player loader's matching spawn points.
	static Checkpoint_Loader_system Checkpoints(Level x)
	{
		GameObject sys = new GameObject("CheckpointSys");
		sys.tag = "CheckpointSys";
		GameObject loader = new GameObject("PlayerLoader");
		for (int i = 0; i < 4; i++)
		{
			GameObject cp = new GameObject("Checkpoint" + i, typeof(BoxCollider));
			cp.transform.SetParent(sys.transform, false);
			cp.transform.position = new Vector3(-15 + 10 * i, 1, 0);
			cp.GetComponent<BoxCollider>().isTrigger = true;
			cp.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
			cp.AddComponent<Checkpoint_script>();
			GameObject spawn = new GameObject("Spawn" + i);
			spawn.transform.SetParent(loader.transform, false);
			spawn.transform.position = cp.transform.position;
		}
		loader.AddComponent<PlayerLoader_script>();
		Checkpoint_Loader_system s = sys.AddComponent<Checkpoint_Loader_system>();
		s.player_skills_script = x.player.GetComponent<PlayerSkills>();
		new GameObject("Sun", typeof(Light)).tag = "DirectionalLight";
		GameObject.FindGameObjectWithTag("DirectionalLight").AddComponent<LightShow>();
		return s;
	}

	// A level with the checkpoints and the scene parent that streams the split zones around the player.
	static Level Streamed()
	{
		return Level.Build(x => {
			Checkpoints(x);
			GameObject sceneParent = new GameObject("SceneParent");
			sceneParent.tag = "SceneParent";
			SceneParent sp = sceneParent.AddComponent<SceneParent>();
			sp.cam_input_script = x.input;
			sp.playerScript = x.player;
		});
	}

	static bool Loaded(int zone)
	{
		return SceneManager.GetSceneByName("split_" + zone).isLoaded;
	}

	// The game starts at the saved checkpoint with the zones either side of it loaded; walking into the next
	// checkpoint saves it and streams the world along. The high mark only rises, and a restart puts the
	// player back at the last checkpoint touched.
	[Fact]
	public void CheckpointsSaveAndStreamTheZonesAround()
	{
		for (int i = 0; i < 5; i++)
		{
			int zone = i;
			EngineHost.RegisterScene("split_" + zone, 20 + zone, () => {
				GameObject root = new GameObject("Scene" + zone);
				if (zone == 3)
				{
					// this zone's guards only wake when the player is within 45 of its centre
					root.transform.position = new Vector3(55, 0, 0);
					new GameObject("Enemies").transform.SetParent(root.transform, false);
					root.AddComponent<Scene_activateObj>();
				}
			});
		}
		PlayerPrefs.SetInt("combinedLoadPoint", 1);
		Level l = Streamed();
		EngineHost.Step();
		Assert.Equal(new Vector3(-5, 1, 0), l.player.transform.position);
		Assert.True(Loaded(0) && Loaded(1) && Loaded(2));
		Assert.False(Loaded(3));

		l.input.raycastPoint = new Vector3(5, 1, 0);
		StepUntil(() => Loaded(3) && !Loaded(0), 300);
		Assert.Equal(2, PlayerPrefs.GetInt("combinedLoadPoint"));
		Assert.Equal(2, PlayerPrefs.GetInt("loadPoint_high"));
		GameObject guards = GameObject.Find("Scene3").transform.GetChild(0).gameObject;
		Assert.False(guards.activeSelf);

		l.input.raycastPoint = new Vector3(15, 1, 0);
		StepUntil(() => Loaded(4) && !Loaded(1), 300);
		Assert.Equal(3, PlayerPrefs.GetInt("loadPoint_high"));
		Assert.True(guards.activeSelf);

		// back to checkpoint 2, then a restart
		l.input.raycastPoint = new Vector3(5, 1, 0);
		StepUntil(() => PlayerPrefs.GetInt("combinedLoadPoint") == 2, 300);
		Assert.Equal(3, PlayerPrefs.GetInt("loadPoint_high"));
		l.input.raycastPoint = new Vector3(0, 1, 0);
		EngineHost.Step(100);
		l.input.RestartLevel();
		EngineHost.Step();
		Assert.Equal(new Vector3(5, 1, 0), l.player.transform.position);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A robot walking out of the boss fight's checkpoint does not start the fight (the camera would pull out to
	// 16 and the music fade): only the player's exit does.
	[Fact]
	public void OnlyThePlayerLeavingACheckpointStartsTheBossFight()
	{
		Checkpoint_Loader_system sys = null;
		AudioSource bgm = null;
		Level l = Level.Build(x => {
			sys = Checkpoints(x);
			bgm = new GameObject("BGM", typeof(AudioSource)).GetComponent<AudioSource>();
			bgm.tag = "BGM";
		});
		sys.transform.GetChild(3).GetComponent<Checkpoint_script>().bossLevelStart = true;
		GameObject robot = new GameObject("Robot", typeof(BoxCollider), typeof(Rigidbody));
		robot.GetComponent<Rigidbody>().isKinematic = true;
		robot.tag = "Enemy";
		robot.transform.position = new Vector3(15, 1, 0);
		EngineHost.Step(5);
		robot.transform.position = new Vector3(20, 1, 0);
		EngineHost.Step(60);
		Assert.Equal(8f, l.cam.orthographicSize, 1);
		Assert.Equal(1f, bgm.volume);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Walking back into the first checkpoint (0, with no zone before it) finishes streaming the world: the
	// rewind's sound and object lists are refreshed.
	[Fact]
	public void BackAtTheFirstCheckpointTheWorldFinishesStreaming()
	{
		for (int i = 0; i < 3; i++)
			EngineHost.RegisterScene("split_" + i, 20 + i);
		PlayerPrefs.SetInt("combinedLoadPoint", 1);
		Level l = Streamed();
		EngineHost.Step();
		l.input.raycastPoint = new Vector3(-15, 1, 0);
		StepUntil(() => !Loaded(2), 300);
		EngineHost.Step(10);
		Assert.Equal(0, PlayerPrefs.GetInt("combinedLoadPoint"));
		Assert.True(l.input.audioSources_updated);
		Assert.Empty(EngineHost.Exceptions);
	}
}
