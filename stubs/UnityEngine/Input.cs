// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase: keys, buttons, axes, mouse and touches
// are state the host sets through EngineHost; Down/Up hold for the one frame after the host's change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		C = 99,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Menu = 319,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
		JoystickButton10 = 340,
		JoystickButton11 = 341,
		JoystickButton12 = 342,
		JoystickButton13 = 343,
		JoystickButton14 = 344,
		JoystickButton15 = 345,
		JoystickButton16 = 346,
		JoystickButton17 = 347,
		JoystickButton18 = 348,
		JoystickButton19 = 349,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// Held state, and what changed since the last frame ended (a name or key per set).
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static readonly HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		internal static string[] joystickNames = new string[0];

		internal static Vector3 mousePos;

		internal static void ResetState()
		{
			keys.Clear(); keysDown.Clear(); keysUp.Clear();
			buttons.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			mouse.Clear(); mouseDown.Clear(); mouseUp.Clear();
			axes.Clear();
			touchList = new Touch[0];
			mousePos = Vector3.zero;
			joystickNames = new string[0];
		}

		// Called at the end of each frame: Down/Up last one frame.
		internal static void EndFrame()
		{
			keysDown.Clear(); keysUp.Clear();
			buttonsDown.Clear(); buttonsUp.Clear();
			mouseDown.Clear(); mouseUp.Clear();
		}

		// Holds or releases an item, noting the change for one frame.
		internal static void Change<T>(HashSet<T> held, HashSet<T> down, HashSet<T> up, T item, bool pressed)
		{
			if (pressed && held.Add(item))
				down.Add(item);
			else if (!pressed && held.Remove(item))
				up.Add(item);
		}

		internal static void SetKey(KeyCode key, bool pressed) => Change(keys, keysDown, keysUp, key, pressed);
		internal static void SetButton(string name, bool pressed) => Change(buttons, buttonsDown, buttonsUp, name, pressed);
		internal static void SetMouseButton(int button, bool pressed) => Change(mouse, mouseDown, mouseUp, button, pressed);
		internal static void SetAxis(string name, float value) => axes[name] = value;
		internal static void SetTouches(Touch[] list) => touchList = (Touch[])(list ?? new Touch[0]).Clone();

		public static bool anyKey => keys.Count > 0 || mouse.Count > 0;

		public static bool anyKeyDown => keysDown.Count > 0 || mouseDown.Count > 0;

		public static Vector3 mousePosition => mousePos;

		public static int touchCount => touchList.Length;

		public static Touch[] touches => (Touch[])touchList.Clone();

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchList.Length)
				throw new ArgumentException("Index out of bounds.");
			return touchList[index];
		}

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		public static bool GetMouseButton(int button) => mouse.Contains(button);
		public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
		public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);

		// The controllers the host says are connected (none until set).
		public static string[] GetJoystickNames() => (string[])joystickNames.Clone();
	}

	// Host-side input controls and the record of opened addresses.
	public static partial class EngineHost
	{
		// Addresses passed to Application.OpenURL, in order.
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void SetKey(KeyCode key, bool pressed) => Input.SetKey(key, pressed);

		public static void SetButton(string name, bool pressed) => Input.SetButton(name, pressed);

		public static void SetAxis(string name, float value) => Input.SetAxis(name, value);

		// Moves the mouse; heldButton is the one button held now (0 left, 1 right, 2 middle), -1 for none.
		public static void SetMouse(Vector3 position, int heldButton = -1)
		{
			Input.mousePos = position;
			for (int b = 0; b < 3; b++)
				Input.SetMouseButton(b, b == heldButton);
		}

		// The touches Input reports from now on (until set again).
		public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

		// The controllers Input.GetJoystickNames reports from now on.
		public static void SetJoysticks(params string[] names) => Input.joystickNames = (string[])names.Clone();

		// The platform Application reports from now on (the desktop player after a reset).
		public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
	}
}
