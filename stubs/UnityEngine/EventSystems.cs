// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem, the event data classes and the
// pointer handler interfaces. The current EventSystem sends pointer events each frame from the mouse state
// (Input.mousePosition, left button): enter/exit, down, drag (once moved 10 units), up and click, to the topmost raycast-target Graphic
// whose RectTransform holds the mouse (screen point = world point) and the objects above it.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped here; Unity's BaseEventData keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		/// <summary>
		/// Only these members exist in this stub; Unity's PointerEventData also carries the button,
		/// click count, scroll delta and raycast results.
		/// </summary>
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool dragging { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		GameObject selected;
		PointerEventData pointer;

		public EventSystem() { }

		// The last enabled EventSystem.
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get { return selected; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, null); }
		/// <summary>
		/// Only the reference is stored here; Unity also sends OnDeselect to the old selection and
		/// OnSelect to the new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }

		void OnEnable()
		{
			systems.RemoveAll(s => s == null || s == this);
			systems.Add(this);
			current = this;
		}

		void OnDisable()
		{
			systems.RemoveAll(s => s == null || s == this);
			if (current == this)
				current = systems.Count > 0 ? systems[systems.Count - 1] : null;
		}

		/// <summary>
		/// In this stub the EventSystem reads the mouse and raycasts by itself; in Unity that takes
		/// an input module and raycasters, and without them no pointer events are sent.
		/// </summary>
		void Update()
		{
			if (current != this)
				return;
			if (pointer == null)
				pointer = new PointerEventData(this);
			Vector3 mouse = Input.mousePosition;
			Vector2 pos = new Vector2(mouse.x, mouse.y);
			pointer.delta = pos - pointer.position;
			pointer.position = pos;
			GameObject hit = RaycastTop(pos);

			// Exit the objects left, enter the new ones (the hit object and its parents).
			GameObject old = pointer.pointerEnter;
			if (old != hit)
			{
				List<GameObject> oldChain = Chain(old), newChain = Chain(hit);
				pointer.pointerEnter = hit;
				foreach (GameObject go in oldChain)
					if (!newChain.Contains(go))
						Execute<IPointerExitHandler>(go, h => h.OnPointerExit(pointer));
				foreach (GameObject go in newChain)
					if (!oldChain.Contains(go))
						Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(pointer));
			}

			if (Input.GetMouseButtonDown(0))
			{
				pointer.pressPosition = pos;
				Selectable selectable = hit != null ? hit.GetComponentInParent<Selectable>() : null;
				SetSelectedGameObject(selectable != null && selectable.interactable ? selectable.gameObject : null);
				GameObject pressed = Handler<IPointerDownHandler>(hit);
				Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
				pointer.pointerPress = pressed != null ? pressed : Handler<IPointerClickHandler>(hit);
				pointer.pointerDrag = Handler<IDragHandler>(hit);
				pointer.dragging = false;
			}

			// Dragging starts once the pointer is 10 units from where it was pressed.
			if (Input.GetMouseButton(0) && pointer.pointerDrag != null && !Input.GetMouseButtonDown(0))
			{
				if (!pointer.dragging && (pos - pointer.pressPosition).magnitude >= 10f)
					pointer.dragging = true;
				if (pointer.dragging && pointer.delta != Vector2.zero)
					Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
			}

			if (Input.GetMouseButtonUp(0) && pointer.pointerPress != null)
			{
				GameObject pressed = pointer.pointerPress;
				Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(pointer));
				GameObject click = Handler<IPointerClickHandler>(hit);
				if (click != null && click == pressed)
					Execute<IPointerClickHandler>(click, h => h.OnPointerClick(pointer));
				pointer.pointerPress = null;
			}
			if (!Input.GetMouseButton(0))
			{
				pointer.pointerDrag = null;
				pointer.dragging = false;
			}
		}

		// The topmost active raycast-target Graphic holding the point: the one latest in hierarchy order.
		static GameObject RaycastTop(Vector2 pos)
		{
			GameObject best = null;
			List<int> bestPath = null;
			foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
			{
				if (g == null || !g.isActiveAndEnabled || !g.raycastTarget)
					continue;
				Canvas canvas = g.GetComponentInParent<Canvas>();
				if (canvas != null && !canvas.enabled)
					continue;
				// The mouse position is tested against the rect as is; Unity's GraphicRaycaster
				// maps it through the canvas camera and also ranks hits by canvas sorting order.
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.transform as RectTransform, pos))
					continue;
				List<int> path = SiblingPath(g.transform);
				if (best == null || ComparePaths(path, bestPath) >= 0)
				{
					best = g.gameObject;
					bestPath = path;
				}
			}
			return best;
		}

		static List<int> SiblingPath(Transform t)
		{
			List<int> path = new List<int>();
			for (; t.parent != null; t = t.parent)
			{
				Transform parent = t.parent;
				for (int i = 0; i < parent.childCount; i++)
					if (parent.GetChild(i) == t)
						path.Insert(0, i);
			}
			return path;
		}

		static int ComparePaths(List<int> a, List<int> b)
		{
			for (int i = 0; i < a.Count && i < b.Count; i++)
				if (a[i] != b[i])
					return a[i].CompareTo(b[i]);
			return a.Count.CompareTo(b.Count);
		}

		static List<GameObject> Chain(GameObject go)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				chain.Add(t.gameObject);
			return chain;
		}

		// The first object from go upwards with an enabled handler of T.
		static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
		{
			foreach (GameObject g in Chain(go))
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
					if (b is T && b.isActiveAndEnabled)
						return g;
			return null;
		}

		// Calls every enabled handler of T on go.
		static void Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			if (go == null)
				return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				if (b is T handler && b.isActiveAndEnabled)
					call(handler);
		}
	}
}
