// Stand-in for Unity's UnityEngine.Transform and RectTransform: local position, rotation and scale under a parent,
// with world values worked out through the parent chain; RectTransform adds plain rectangle state
// (its anchoredPosition is the local x/y).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentT;
		internal List<Transform> childList = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		// Scales multiplied up the chain (like Unity, exact only without skew).
		public Vector3 lossyScale
		{
			get { return (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentT != null)
					t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return childList.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub, while
		/// Unity throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return childList[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT))
				return;
			for (Transform t = p; (object)t != null; t = t.parentT)
				if (ReferenceEquals(t, this))
					return;   // would make a loop
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			var before = PlayerLoop.ActiveStates(go);
			SceneManagement.SceneData scene = PlayerLoop.SceneOf(go);
			if ((object)parentT != null)
				parentT.childList.Remove(this);
			parentT = p;
			if ((object)p != null)
				p.childList.Add(this);
			else
				go.sceneData = scene;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			PlayerLoop.ApplyActiveChanges(before);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
			return (object)parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (object)parentT == null ? p : parentT.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// In local space (Unity's Space.Self), the only way src/ rotates.
		public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place in this stub, since roots have no sibling list
			// here; in Unity the same call reorders the object among its scene's root objects.
			if ((object)parentT == null)
				return;
			List<Transform> list = parentT.childList;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return childList.ToArray().GetEnumerator(); }

		// AddComponent<RectTransform>: the new transform takes this one's place, pose and children.
		internal void ReplaceWith(Transform t)
		{
			t.go = go;
			t.localPos = localPos;
			t.localRot = localRot;
			t.localScl = localScl;
			t.parentT = parentT;
			if ((object)parentT != null)
				parentT.childList[parentT.childList.IndexOf(this)] = t;
			t.childList = childList;
			foreach (Transform c in childList)
				c.parentT = t;
			childList = new List<Transform>();
			parentT = null;
			go.components[0] = t;
			go.tr = t;
			destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
