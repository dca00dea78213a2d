// Stand-in for Unity's UI graphics (UnityEngine.UI.Graphic, MaskableGraphic, Text, Image) and the
// text types they name (UnityEngine.Font, FontStyle, TextAnchor). Nothing is drawn: they only keep state.
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold }

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleRight
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
	{
		Color m_Color = Color.white;
		bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";

		public Text() { }

		// Null is kept as the empty string, as in Unity.
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public float lineSpacing { get; set; } = 1f;
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Image() { }

		public Sprite sprite { get; set; }
		// Kept within 0..1, as in Unity.
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillCenter { get; set; } = true;
	}
}
