using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Job 31: dream and story set pieces: the clock's dream and the way back.
public class SetPieceTests : World
{
	static AudioSource Sound(string name, Transform parent = null)
	{
		AudioSource a = Make<AudioSource>(name, parent);
		a.clip = AudioClip.Create(name, 44100 * 60, 1, 44100, false);
		a.playOnAwake = false;
		return a;
	}

	[Fact]
	public void ClockWobblesNearThePlayerAndTouchingItEntersTheDream()
	{
		Clock clock = null;
		Vector3[] corners = null;
		Level l = Level.Build(lv =>
		{
			// A 2-unit cube clock 6 units from the player, its trigger as big as it.
			GameObject obj = new GameObject("Clock");
			obj.transform.position = new Vector3(6f, 1f, 0f);
			corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f);
			obj.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = corners };
			obj.AddComponent<MeshRenderer>();
			BoxCollider box = obj.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 2f, 2f);
			clock = obj.AddComponent<Clock>();
			clock.counterIncrement = 0.05f;
			clock.counterMin = 0.9f;
			clock.counterMax = 1.1f;
			clock.camControl = lv.camControl;
			clock.clockToDream_sound = Sound("ClockToDream", obj.transform);
		});
		EngineHost.Step(10);

		// Each corner is pushed in or out along itself by at most 10%.
		Vector3[] now = clock.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.NotEqual(corners, now);
		for (int i = 0; i < 8; i++)
		{
			float t = now[i].magnitude / corners[i].magnitude;
			Assert.InRange(t, 0.9f - 1e-4f, 1.1f + 1e-4f);
			Assert.True(Vector3.Distance(corners[i] * t, now[i]) < 1e-4f);
		}
		Image rewindFill = l.rewindButton.transform.GetChild(1).GetComponent<Image>();
		Assert.True(rewindFill.fillAmount > 0.9f);
		Assert.True(l.cam.orthographic);

		// The player reaches the clock: the rewind meter empties, the view turns perspective, the dream sound plays.
		clock.transform.position = l.player.transform.position;
		EngineHost.Step(2);
		Assert.True(rewindFill.fillAmount < 0.05f);
		Assert.False(l.cam.orthographic);
		Assert.True(clock.clockToDream_sound.isPlaying);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DreamTakesThePlayerAwayAndTheTimerBringsThemBack()
	{
		AudioSource music = null;
		Level l = Level.Build(lv =>
		{
			lv.cam.gameObject.AddComponent<EdgeDetection>();
			lv.cam.gameObject.AddComponent<UnityStandardAssets.CinematicEffects.Bloom>();
			music = Sound("BGM");
			music.tag = "BGM";
			music.Play();
		});
		backToReality dream = null;
		EngineHost.RegisterScene("Playground_dream", 30, () =>
		{
			dream = Make<backToReality>("BackToReality");
			dream.timerCount = 1f;
			dream.DreamEject_sound = Sound("DreamEject", dream.transform);
			dream.dream_ambience = Sound("DreamAmbience", dream.transform);
		});
		Vector3 start = l.player.transform.position;
		AudioSource ambience = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<Ambience_B>().asourceA;
		EngineHost.Step(20);
		Assert.True(ambience.isPlaying);

		SceneManager.LoadScene("Playground_dream", LoadSceneMode.Additive);
		EngineHost.Step(5);

		// In the dream: the player stands in the dream area, seen in perspective, with the dream's sound only.
		Assert.True(Vector3.Distance(new Vector3(248.553f, 0.64241f, 181.083f), l.player.transform.position) < 0.01f);
		Assert.False(l.cam.orthographic);
		Assert.False(music.enabled);
		Assert.False(ambience.isPlaying);
		Assert.True(dream.dream_ambience.isPlaying);

		// The way back: after the timer and the glitch the player wakes 4 units beside where they left.
		dream.StartTimerBackToReality();
		EngineHost.Step(50 * 3 + 10);
		Assert.True(Vector3.Distance(start + new Vector3(-4f, 0f, 0f), l.player.transform.position) < 0.01f);
		Assert.True(l.cam.orthographic);
		Assert.True(music.enabled);
		Assert.True(ambience.isPlaying);
		Assert.False(dream.dream_ambience.isPlaying);
		Assert.True(dream.DreamEject_sound.isPlaying);

		// The dream scene then closes.
		EngineHost.Step(50 * 8);
		Assert.False(SceneManager.GetSceneByName("Playground_dream").isLoaded);
		Assert.False(l.cam.GetComponent<EdgeDetection>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
