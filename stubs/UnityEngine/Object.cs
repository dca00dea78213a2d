// Stand-in for Unity's UnityEngine.Object: Unity's null rules (a destroyed object equals null), instance ids,
// Instantiate (a deep copy whose inner references point at the copy), Destroy at the end of the frame,
// DestroyImmediate, DontDestroyOnLoad and FindObjectOfType(s) over the active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id;
		internal bool destroyed;
		internal string objName;

		public Object()
		{
			id = NewId();
		}

		internal static int NewId() { return ++nextId; }

		// A component shares its GameObject's name.
		public string name
		{
			get { return this is Component c && (object)c.go != null ? c.go.objName : objName; }
			set
			{
				if (this is Component c && (object)c.go != null)
					c.go.objName = value;
				else
					objName = value;
			}
		}

		public int GetInstanceID() { return id; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn)
				return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// Instantiate: the copy goes to the active scene; with a parent it keeps its local pose under it.
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, false, default, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, false, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				PlayerLoop.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				PlayerLoop.DestroyNow(obj);
		}

		// Only root objects (or their components) move to the DontDestroyOnLoad scene, as in Unity.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.go;
			if (IsNull(g) || !g.inWorld)
				return;
			if ((object)g.transform.parentT != null)
			{
				Console.Error.WriteLine("DontDestroyOnLoad only works for root GameObjects.");
				return;
			}
			g.sceneData = SceneManager.DontDestroyScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> found = Find(typeof(T), false);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)found[i];
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Find(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		// Like Unity, the array's element type is the asked type, so `as AudioSource[]` works.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Find(type, false);
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		// GameObjects active in the hierarchy, and all components on them.
		static List<Object> Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				if (wantObjects)
					found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
				if (first && found.Count > 0)
					break;
			}
			return found;
		}
	}

	// Instantiate's deep copy: GameObjects and components are copied field by field (of a script, what Unity
	// serializes); references to objects inside the copied hierarchy (also in arrays, lists and plain serializable
	// classes) point at the copy.
	internal static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static readonly Dictionary<Type, bool> refCache = new Dictionary<Type, bool>();

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if ((object)source == null)
			{
				// A plain asset (Material, Mesh, Texture2D...): a field copy.
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.id = Object.NewId();
				copy.objName = original.objName + "(Clone)";
				return copy;
			}

			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(source, map, pairs);
			foreach ((Component from, Component to) in pairs)
			{
				CopyFields(from, to, map, Script(from));
				if (from is Behaviour b)
					((Behaviour)to).isEnabled = b.isEnabled;
			}
			root.objName = source.objName + "(Clone)";

			Transform t = root.transform;
			if ((object)parent != null)
				t.SetParent(parent, worldStays);
			if (setPose)
			{
				t.position = position;
				t.rotation = rotation;
			}
			root.sceneData = SceneManager.Target;
			PlayerLoop.AddToWorld(root);
			return (Object)map[original];
		}

		// New objects and components (fields not yet copied), with the transform hierarchy rebuilt.
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject g = new GameObject(src.objName, src.transform is RectTransform, false);
			g.activeSelf = src.activeSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			g.isStatic = src.isStatic;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add((src.transform, g.transform));
			for (int i = 1; i < src.components.Count; i++)
			{
				Component from = src.components[i];
				// A script starts as a new one would (its field initializers run); the engine's own parts as blanks.
				Component to = Script(from) ? (Component)Activator.CreateInstance(from.GetType(), true) : (Component)RuntimeHelpers.GetUninitializedObject(from.GetType());
				to.id = Object.NewId();
				to.go = g;
				g.components.Add(to);
				map[from] = to;
				pairs.Add((from, to));
			}
			foreach (Transform child in src.transform.childList)
			{
				GameObject c = CopyTree(child.go, map, pairs);
				c.transform.parentT = g.transform;
				g.transform.childList.Add(c.transform);
			}
			return g;
		}

		// Every instance field below the engine's own bookkeeping (Object, Component, Behaviour, MonoBehaviour, hierarchy links).
		static List<FieldInfo> Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Transform) && (f.Name == nameof(Transform.parentT) || f.Name == nameof(Transform.childList)))
						continue;
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		// A script keeps only what Unity serializes of its own fields; the engine's parts are copied whole.
		static void CopyFields(object from, object to, Dictionary<object, object> map, bool script = false)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				if (!script || f.DeclaringType.Assembly == typeof(Object).Assembly || GameObject.Serialized(f))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static bool Script(Component c) { return c.GetType().Assembly != typeof(Object).Assembly; }

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out object r) ? r : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type || v is MemberInfo)
				return v;
			if (t.IsValueType)
			{
				if (!HasRefs(t))
					return v;
				foreach (FieldInfo f in Fields(t))
					f.SetValue(v, Remap(f.GetValue(v), map));
				return v;
			}
			if (map.TryGetValue(v, out object done))
				return done;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				map[v] = copy;
				Type e = t.GetElementType();
				if (a.Rank == 1 && !(e.IsValueType && !HasRefs(e)) && e != typeof(string))
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType)
			{
				Type g = t.GetGenericTypeDefinition();
				if (g == typeof(List<>))
				{
					IList list = (IList)Activator.CreateInstance(t);
					map[v] = list;
					foreach (object item in (IList)v)
						list.Add(Remap(item, map));
					return list;
				}
				if (g == typeof(Dictionary<,>) || g == typeof(HashSet<>) || g == typeof(Queue<>))
				{
					// Copied, entries kept as they are.
					Type[] args = t.GetGenericArguments();
					Type from = g == typeof(Dictionary<,>) ? typeof(IDictionary<,>).MakeGenericType(args) : typeof(IEnumerable<>).MakeGenericType(args);
					return map[v] = t.GetConstructor(new[] { from }).Invoke(new[] { v });
				}
			}
			if (DeepCopied(t))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// Plain classes of the game or of the engine stand-in (UnityEvent...) are copied like Unity's serializable fields.
		static bool DeepCopied(Type t)
		{
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")))
				return false;
			if (typeof(IEnumerator).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t) || t.IsDefined(typeof(CompilerGeneratedAttribute), false))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly;
		}

		static bool HasRefs(Type t)
		{
			if (t.IsPrimitive || t.IsEnum)
				return false;
			if (refCache.TryGetValue(t, out bool has))
				return has;
			refCache[t] = false;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.FieldType.IsValueType || HasRefs(f.FieldType))
					has = true;
			refCache[t] = has;
			return has;
		}
	}
}
