// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject that reaches its
// object, transform, tag and sibling components; a Behaviour can be enabled and disabled (OnEnable/OnDisable).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public Component()
		{
			go = PlayerLoop.constructing;
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }

		public string tag
		{
			// Reads and writes go straight to the GameObject's tag, so any string is taken; Unity
			// rejects a tag that is not defined in the project.
			get { return go.tag; }
			set { go.tag = value; }
		}

		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, onEnabled, started;   // player loop bookkeeping

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if ((object)go == null || !go.inWorld || !awoken || PlayerLoop.deferAwake > 0 || !go.activeInHierarchy)
					return;
				if (value && !onEnabled)
				{
					onEnabled = true;
					PlayerLoop.Message(this, "OnEnable");
				}
				else if (!value && onEnabled)
				{
					onEnabled = false;
					PlayerLoop.Message(this, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && (object)go != null && go.activeInHierarchy; } }
	}
}
