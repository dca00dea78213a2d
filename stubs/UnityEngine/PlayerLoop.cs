// Stand-in for Unity's player loop: the objects that live in scenes, the order of a frame (Start, FixedUpdate,
// physics, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, destroys), messages found by name
// with reflection and the end-of-frame destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static GameObject constructing;   // the object AddComponent is building a component for
		internal static int deferAwake;           // > 0 while a scene builder runs: Awake/OnEnable wait until it ends
		internal static bool inFrame;

		static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static void Frame()
		{
			inFrame = true;
			try
			{
				Time.NewFrame();
				SceneManager.FrameStart();
				StartPass();
				while (Time.NextFixedStep())
				{
					Each("FixedUpdate");
					try { Physics.InternalStep(); } catch (Exception e) { Report(e); }
					Coroutines.Run(Coroutines.Phase.Fixed);
				}
				StartPass();
				Each("Update");
				Coroutines.Run(Coroutines.Phase.Update);
				Each("LateUpdate");
				// OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI
				// event, at least a layout and a repaint pass every frame.
				Each("OnGUI");
				Coroutines.Run(Coroutines.Phase.EndOfFrame);
				DestroyPending();
				Input.EndFrame();
			}
			finally
			{
				inFrame = false;
			}
		}

		// --- objects in the world

		static void Tree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform c in g.tr.childList)
				Tree(c.go, list);
		}

		internal static SceneData SceneOf(GameObject g) { return g.tr.root.go.sceneData; }

		// A new object (and its children) joins the world; what is active wakes up.
		internal static void AddToWorld(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Tree(root, list);
			foreach (GameObject g in list)
			{
				g.inWorld = true;
				objects.Add(g);
			}
			if (deferAwake == 0)
				foreach (GameObject g in list)
					ActivateObject(g);
		}

		// A registered prefab leaves the world: never updated, never found.
		internal static void MakePrefab(GameObject prefab)
		{
			Transform p = prefab.tr.parentT;
			if ((object)p != null)
			{
				p.childList.Remove(prefab.tr);
				prefab.tr.parentT = null;
			}
			List<GameObject> list = new List<GameObject>();
			Tree(prefab, list);
			foreach (GameObject g in list)
			{
				g.inWorld = false;
				objects.Remove(g);
				foreach (Component c in g.components)
					if (c is MonoBehaviour m)
						Coroutines.StopAll(m);
			}
			prefab.sceneData = null;
		}

		// After a scene builder: wake the scene's active objects.
		internal static void ActivateScene(SceneData scene)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && SceneOf(g) == scene)
					ActivateObject(g);
		}

		internal static void ActivateObject(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (g.destroyed || !g.inWorld || !g.activeInHierarchy)
					return;
				Activate(c);
			}
		}

		// Awake once, then OnEnable if enabled.
		internal static void Activate(Component c)
		{
			if (c.destroyed || !(c is Behaviour b))
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
				if (b.destroyed || !b.go.activeInHierarchy)
					return;
			}
			if (b.isEnabled && !b.onEnabled)
			{
				b.onEnabled = true;
				Message(b, "OnEnable");
			}
		}

		internal static List<(GameObject g, bool active)> ActiveStates(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Tree(root, list);
			List<(GameObject, bool)> states = new List<(GameObject, bool)>();
			foreach (GameObject g in list)
				states.Add((g, g.activeInHierarchy));
			return states;
		}

		// Sends OnEnable/OnDisable to objects whose activeInHierarchy changed; a deactivated object's coroutines stop.
		internal static void ApplyActiveChanges(List<(GameObject g, bool active)> before)
		{
			foreach ((GameObject g, bool was) in before)
			{
				if (!g.inWorld || g.destroyed || deferAwake > 0 || g.activeInHierarchy == was)
					continue;
				if (!was)
				{
					ActivateObject(g);
					continue;
				}
				foreach (Component c in g.components.ToArray())
				{
					if (c is Behaviour b && b.onEnabled && !b.destroyed)
					{
						b.onEnabled = false;
						Message(b, "OnDisable");
					}
					if (c is MonoBehaviour m)
						Coroutines.StopAll(m);
				}
			}
		}

		// --- messages

		internal static MethodInfo Method(Type type, string name, bool allowArg)
		{
			var key = (type, name, allowArg);
			if (methodCache.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (allowArg && n == 1)))
					{
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		// Errors in scripts are logged and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			// Script errors go to standard error and to EngineHost.Exceptions, not to Unity's
			// console as Debug.LogException would send them.
			Console.Error.WriteLine(e);
			EngineHost.Exceptions.Add(e);
		}

		internal static object Message(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, false);
			return m == null ? null : Call(c, m, null);
		}

		internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed || !b.isActiveAndEnabled)
					continue;
				MethodInfo m = Method(c.GetType(), name, true);
				if (m == null)
					continue;
				received = true;
				Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
		}

		// --- frame passes

		static void StartPass()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b) || !b.awoken || b.started || !b.isEnabled || b.destroyed || !g.activeInHierarchy)
						continue;
					b.started = true;
					MethodInfo m = Method(b.GetType(), "Start", false);
					if (m != null && Call(b, m, null) is IEnumerator routine && b is MonoBehaviour mb && !mb.destroyed)
						mb.StartCoroutine(routine);
				}
			}
		}

		static void Each(string name)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b) || !b.started || !b.isEnabled || b.destroyed || !g.activeInHierarchy)
						continue;
					MethodInfo m = Method(b.GetType(), name, false);
					if (m != null)
						Call(b, m, null);
				}
			}
		}

		// --- Destroy

		internal static void QueueDestroy(Object obj, float time) { pendingDestroys.Add((obj, time)); }

		static void DestroyPending()
		{
			for (int round = 0; round < 10; round++)
			{
				List<Object> due = new List<Object>();
				pendingDestroys.RemoveAll(p =>
				{
					if (!Time.Reached(p.time))
						return false;
					due.Add(p.obj);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject g)
				DestroyObject(g);
			else if (obj is Transform)
				Console.Error.WriteLine("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				if ((object)c.go != null)
				{
					Goodbye(c, c.go.inWorld && c.go.activeInHierarchy);
					c.go.components.Remove(c);
				}
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		// OnDisable and OnDestroy for a component going away.
		static void Goodbye(Component c, bool live)
		{
			if (c is Behaviour b && c.go.inWorld)
			{
				if (b.onEnabled && live)
				{
					b.onEnabled = false;
					Message(b, "OnDisable");
				}
				if (b.awoken)
					Message(b, "OnDestroy");
			}
			if (c is MonoBehaviour m)
				Coroutines.StopAll(m);
		}

		static void DestroyObject(GameObject g)
		{
			if (g.destroyed)
				return;
			bool live = g.inWorld && g.activeInHierarchy;
			foreach (Component c in g.components.ToArray())
				Goodbye(c, live);
			foreach (Transform child in g.tr.childList.ToArray())
				DestroyObject(child.go);
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			Transform p = g.tr.parentT;
			if ((object)p != null && !p.go.destroyed)
				p.childList.Remove(g.tr);
			if (g.inWorld)
				objects.Remove(g);
			g.inWorld = false;
		}

		// Everything gone at once, with no messages (EngineHost.Reset).
		internal static void ResetState()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				g.inWorld = false;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			objects.Clear();
			pendingDestroys.Clear();
			Coroutines.ResetState();
			constructing = null;
			deferAwake = 0;
			inFrame = false;
		}
	}
}
