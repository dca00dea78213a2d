// Stand-in for Unity's canvas parts (UnityEngine.Canvas, CanvasRenderer, RectTransformUtility and
// UnityEngine.UI.CanvasScaler, Mask). Nothing is drawn; RectTransformUtility does plain rectangle maths.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Canvas() { }

		public Camera worldCamera { get; set; }
	}

	public class CanvasRenderer : Component
	{
		public CanvasRenderer() { }
	}

	public static class RectTransformUtility
	{
		// True when the screen point lies in the rectangle. The point is taken in world units
		// (a screen-space overlay canvas: one unit a pixel) around the rectangle's pivot.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			if (rect == null)
				return false;
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			Vector2 size = Size(rect);
			float left = -rect.pivot.x * size.x, bottom = -rect.pivot.y * size.y;
			return local.x >= left && local.x <= left + size.x && local.y >= bottom && local.y <= bottom + size.y;
		}

		// sizeDelta plus the anchored share of the parent's size (the screen for a root).
		internal static Vector2 Size(RectTransform rect)
		{
			Vector2 span = rect.anchorMax - rect.anchorMin;
			if (span.x == 0f && span.y == 0f)
				return rect.sizeDelta;
			RectTransform parent = rect.parent as RectTransform;
			Vector2 parentSize = parent != null ? Size(parent) : new Vector2(Screen.width, Screen.height);
			return rect.sizeDelta + new Vector2(span.x * parentSize.x, span.y * parentSize.y);
		}
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
	{
		public CanvasScaler() { }
	}

	public class Mask : UnityEngine.EventSystems.UIBehaviour
	{
		public Mask() { }
	}
}
