// Host-side controls of the engine stand-in (core part); Unity has no such class. The example and the tests use it
// to reset the world, run frames, register scene builders and prefabs, and read the errors scripts threw.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Exceptions thrown by script messages and coroutines (Unity logs them and goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Destroys everything (with no messages), unloads the scenes, forgets registrations and resets Time and the other parts.
		public static void Reset()
		{
			foreach (GameObject p in prefabs.Values)
				p.destroyed = true;
			prefabs.Clear();
			PlayerLoop.ResetState();
			SceneManager.ResetState();
			Time.ResetState();
			Exceptions.Clear();
			Input.ResetState();
			SetPlatform(RuntimePlatform.WindowsPlayer);
			Screen.ResetState();
			OpenedUrls.Clear();
			PlayerPrefs.ResetState();
			Social.ResetState();
			Physics.ResetState();
			AudioListener.ResetState();
		}

		// Runs whole frames of the player loop.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				PlayerLoop.Frame();
		}

		// The build action creates the scene's objects when it loads (Awake/OnEnable run after it returns).
		public static void RegisterScene(string name, int buildIndex, Action build = null)
		{
			SceneManager.Register(name, buildIndex, build);
		}

		// The prefab leaves the world (never updated nor found) and is what Resources.Load returns for the path;
		// Instantiate copies it, active as its activeSelf says.
		public static void RegisterPrefab(string resourcesPath, GameObject prefab)
		{
			PlayerLoop.MakePrefab(prefab);
			prefabs[resourcesPath] = prefab;
		}

		internal static GameObject Prefab(string path)
		{
			return path != null && prefabs.TryGetValue(path, out GameObject p) ? p : null;
		}
	}
}
