using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// One engine world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, an empty save folder and no game server.
public abstract class World : IDisposable
{
	GameServer.Server server;

	protected World()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		server?.Dispose();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	// Starts the game-server stand-in on a free port and points the game at it.
	protected GameServer.Server StartServer()
	{
		server = GameServer.Server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		return server;
	}

	// A scene object with one component, as the scene would hold it.
	protected static T Make<T>(string name = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	// A UI object (with a RectTransform) with one component.
	protected static T MakeUI<T>(string name = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// A child AudioSource with a clip of the given length.
	protected static AudioSource Sound(string name, Transform parent, int seconds)
	{
		AudioSource a = Child(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		a.clip = AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
		return a;
	}

	// Runs frames until the condition holds (or fails after max frames).
	protected static void StepUntil(Func<bool> done, int max = 1000)
	{
		for (int i = 0; i < max && !done(); i++)
			EngineHost.Step();
		Assert.True(done(), "condition not met after " + max + " frames");
	}

	// Runs frames until the condition holds, sleeping 5 ms a frame so the game server's replies have real time
	// to arrive (fails after max frames, 10 s or more).
	protected static void StepUntilAnswered(Func<bool> done, int max = 2000)
	{
		for (int i = 0; i < max && !done(); i++) {
			EngineHost.Step();
			Thread.Sleep(5);
		}
		Assert.True(done(), "no answer after " + max + " frames");
	}

	// A child object with the given components.
	protected static GameObject Child(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.transform.SetParent(parent, false);
		return g;
	}

	// A UI child (with a RectTransform) with the given components.
	protected static GameObject UI(string name, Transform parent, params Type[] components)
	{
		GameObject g = Child(name, parent, typeof(RectTransform));
		foreach (Type t in components)
			g.AddComponent(t);
		return g;
	}
}
