// Stand-in for Unity's UnityEngine.GameObject: a named list of components (the first is its Transform),
// active flags with OnEnable/OnDisable, tags and layers, the static Find* searches over active objects, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool inWorld;            // part of a scene (registered prefabs are not)
		internal SceneData sceneData;     // for a root object: the scene it belongs to
		internal bool activeSelfFlag = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, true) { }

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool register)
		{
			objName = name;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			this.components.Add(tr);
			if (register)
			{
				sceneData = SceneManager.Target;
				PlayerLoop.AddToWorld(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		/// <summary>
		/// Any string works as a tag here, in this setter, CompareTag and the tag searches; Unity
		/// rejects a tag that is not in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity only takes layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public Scene scene { get { return inWorld ? new Scene(PlayerLoop.SceneOf(this)) : default(Scene); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf
		{
			get { return activeSelfFlag; }
			internal set { activeSelfFlag = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; (object)t != null; t = t.parentT)
					if (!t.go.activeSelfFlag)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			var before = PlayerLoop.ActiveStates(this);
			activeSelfFlag = value;
			PlayerLoop.ApplyActiveChanges(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(tr is RectTransform))
					tr.ReplaceWith(new RectTransform());
				return tr;
			}
			// [RequireComponent] types come first, as in Unity.
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c;
			GameObject prev = PlayerLoop.constructing;
			PlayerLoop.constructing = this;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			finally
			{
				PlayerLoop.constructing = prev;
			}
			c.go = this;
			InitSerializedFields(c);
			components.Add(c);
			if (inWorld && activeInHierarchy && PlayerLoop.deferAwake == 0)
				PlayerLoop.Activate(c);
			return c;
		}

		// Unity's serializer gives a script's serialized strings, arrays and lists empty values, never null.
		static void InitSerializedFields(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null)
						continue;
					// Only strings, one-dimensional arrays and List<T> fields are filled here;
					// Unity's serializer also creates instances of [Serializable] class fields,
					// which stay null in this stub.
					Type ft = f.FieldType;
					if (ft == typeof(string))
						f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1)
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		// Public or [SerializeField], not readonly nor [NonSerialized]: what Unity's serializer keeps of a script.
		internal static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy)
				return;
			foreach (Component c in g.components)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in g.tr.childList)
				Collect(child.go, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; (object)t != null; t = t.parentT)
			{
				if (!t.go.activeInHierarchy)
					continue;
				T found = t.go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) { PlayerLoop.Send(this, methodName, value, options); }

		// By name, or by path ("a/b/c", "/root/child") of active objects.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy || g.objName != parts[parts.Length - 1])
					continue;
				Transform t = g.tr;
				int i = parts.Length - 2;
				for (; i >= 0 && parts[i] != ""; i--)
				{
					t = t.parentT;
					if ((object)t == null || t.go.objName != parts[i])
						break;
				}
				bool matched = i < 0 || parts[i] == "";
				if (matched && fromRoot && (object)t.parentT != null)
					matched = false;
				if (matched)
					return g;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in PlayerLoop.objects)
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy)
					return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.objects)
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy)
					list.Add(g);
			return list.ToArray();
		}
	}
}
