// Stand-in for Unity's UnityEngine.SceneManagement: scenes are the host's registered builders (EngineHost.RegisterScene),
// loaded by name or by Build Settings path;
// a single load replaces the loaded scenes' objects (DontDestroyOnLoad ones stay), an additive load adds a scene beside.
// Loads asked for by scripts happen at the start of the next frame (async ones wait for allowSceneActivation);
// a load asked for by the host between frames happens at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal sealed class SceneData
	{
		internal string name;
		internal int buildIndex;
		internal bool isLoaded;
	}

	public struct Scene
	{
		internal SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }
		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
		public bool isLoaded { get { return data != null && data.isLoaded; } }

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object other) { return other is Scene s && s.data == data; }
		public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
	}

	public static class SceneManager
	{
		sealed class Pending
		{
			public AsyncOperation op;
			public SceneData unload;
			public string name;
			public int index;
			public LoadSceneMode mode;
		}

		static readonly Dictionary<string, (int index, Action build)> registered = new Dictionary<string, (int, Action)>();
		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<Pending> queue = new List<Pending>();
		static SceneData active, building, dontDestroy;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		static SceneManager() { ResetState(); }

		// The scene new objects belong to: the one being built, else the active one.
		internal static SceneData Target { get { return building ?? active; } }

		internal static SceneData DontDestroyScene
		{
			get { return dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true }); }
		}

		/// <summary>
		/// The count is the highest registered build index plus one, and never below 1, so gaps in
		/// the indices still count, unlike Unity, which counts the scenes listed in Build Settings.
		/// </summary>
		public static int sceneCountInBuildSettings
		{
			get
			{
				int count = 1;
				foreach (var r in registered.Values)
					count = Math.Max(count, r.index + 1);
				return count;
			}
		}

		public static Scene GetActiveScene() { return new Scene(active); }

		public static Scene GetSceneByName(string name)
		{
			// Only an exact name matches in this stub; Unity also accepts the scene's path.
			foreach (SceneData s in loaded)
				if (s.name == name)
					return new Scene(s);
			return default(Scene);
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			foreach (SceneData s in loaded)
				if (s.buildIndex == buildIndex)
					return new Scene(s);
			return default(Scene);
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, -1, mode, false); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Load(null, sceneBuildIndex, mode, false); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Load(null, sceneBuildIndex, LoadSceneMode.Single, true); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Load(sceneName, -1, mode, true); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Load(null, sceneBuildIndex, mode, true); }

		public static bool UnloadScene(string sceneName) { return Unload(GetSceneByName(sceneName).data, false) != null; }
		public static bool UnloadScene(Scene scene) { return Unload(scene.data, false) != null; }

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(GetSceneByName(sceneName).data, true); }
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(GetSceneByBuildIndex(sceneBuildIndex).data, true); }
		public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(scene.data, true); }

		static AsyncOperation Load(string name, int index, LoadSceneMode mode, bool async)
		{
			Pending p = new Pending { op = new AsyncOperation(), name = name, index = index, mode = mode };
			if (!async && !PlayerLoop.inFrame)
				Complete(p);
			else
				queue.Add(p);
			return p.op;
		}

		static AsyncOperation Unload(SceneData scene, bool async)
		{
			// Unloading the only loaded scene goes ahead in this stub and leaves no scene loaded,
			// whereas Unity refuses to unload the last loaded scene.
			if (scene == null || !scene.isLoaded)
				return null;
			Pending p = new Pending { op = new AsyncOperation(), unload = scene };
			if (!async || !PlayerLoop.inFrame)
				Complete(p);
			else
				queue.Add(p);
			return p.op;
		}

		// Frame start: finish queued operations in order; a held async load (allowSceneActivation false) holds the rest.
		internal static void FrameStart()
		{
			while (queue.Count > 0)
			{
				Pending p = queue[0];
				if (p.unload == null && !p.op.allowSceneActivation)
					return;
				queue.RemoveAt(0);
				Complete(p);
			}
		}

		static void Complete(Pending p)
		{
			if (p.unload != null)
				DoUnload(p.unload);
			else
				DoLoad(p.name, p.index, p.mode);
			p.op.isDone = true;
		}

		static void DoLoad(string name, int index, LoadSceneMode mode)
		{
			Action build = null;
			if (name != null)
			{
				index = -1;
				if (!registered.ContainsKey(name) && name.Contains('/'))
					name = Path.GetFileNameWithoutExtension(name);   // a Build Settings path, e.g. "Scenes/Infinite"

				if (registered.TryGetValue(name, out var r))
				{
					index = r.index;
					build = r.build;
				}
			}
			else
			{
				name = "";
				foreach (var pair in registered)
					if (pair.Value.index == index)
					{
						name = pair.Key;
						build = pair.Value.build;
						break;
					}
			}
			// A name or index with no registered builder still gives an empty loaded scene (index
			// -1 for an unknown name, name "" for an unknown index), and in Single mode the old
			// scenes are still unloaded first, whereas Unity reports an error and loads nothing.
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in loaded.ToArray())
					DoUnload(s);

			SceneData scene = new SceneData { name = name, buildIndex = index, isLoaded = true };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single)
			{
				active = scene;
				Time.LevelLoaded();
			}
			SceneData before = building;
			building = scene;
			PlayerLoop.deferAwake++;
			try
			{
				build?.Invoke();
			}
			catch (Exception e)
			{
				PlayerLoop.Report(e);
			}
			finally
			{
				PlayerLoop.deferAwake--;
				building = before;
			}
			if (PlayerLoop.deferAwake == 0)
				PlayerLoop.ActivateScene(scene);
			try
			{
				sceneLoaded?.Invoke(new Scene(scene), mode);
			}
			catch (Exception e)
			{
				PlayerLoop.Report(e);
			}
		}

		static void DoUnload(SceneData scene)
		{
			foreach (GameObject g in PlayerLoop.objects.ToArray())
				if (!g.destroyed && (object)g.tr.parentT == null && g.sceneData == scene)
					PlayerLoop.DestroyNow(g);
			scene.isLoaded = false;
			loaded.Remove(scene);
			if (active == scene && loaded.Count > 0)
				active = loaded[0];
		}

		internal static void Register(string name, int buildIndex, Action build)
		{
			registered[name] = (buildIndex, build);
		}

		// The world starts with one empty scene ("", index 0).
		internal static void ResetState()
		{
			registered.Clear();
			loaded.Clear();
			queue.Clear();
			building = null;
			dontDestroy = null;
			active = new SceneData { name = "", buildIndex = 0, isLoaded = true };
			loaded.Add(active);
			sceneLoaded = null;
		}
	}
}
