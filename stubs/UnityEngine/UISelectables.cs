// Stand-in for Unity's UI controls (UnityEngine.UI.Selectable, ColorBlock, Button, Slider, InputField):
// they keep their state, and their events (Button.onClick, Slider.onValueChanged) really call listeners.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color disabledColor { get; set; }

		// Unity's default disabled tint.
		public static ColorBlock defaultColorBlock
		{
			get { return new ColorBlock { disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f) }; }
		}
	}

	public class Selectable : UIBehaviour
	{
		public Selectable() { }

		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		// Makes this the current EventSystem's selected object.
		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public Button() { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// A click (sent by EventSystem) calls onClick when the button is active and interactable.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
				onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_MinValue;
		float m_MaxValue = 1f;
		float m_Value;

		public Slider() { }

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

		// Clamped to minValue..maxValue; onValueChanged is called only when the value changes.
		public virtual float value { get { return m_Value; } set { Set(value); } }

		void Set(float input)
		{
			float v = m_MinValue <= m_MaxValue ? Mathf.Clamp(input, m_MinValue, m_MaxValue) : Mathf.Clamp(input, m_MaxValue, m_MinValue);
			if (m_Value == v)
				return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		string m_Text = "";

		public InputField() { }

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
