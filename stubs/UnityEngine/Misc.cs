// Stand-in for Unity's UnityEngine.Screen, SystemInfo, Debug, TouchScreenKeyboard and the script attributes
// (SerializeField, Range, RequireComponent, AddComponentMenu, ExecuteInEditMode): plain state, logs to stderr.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void ResetState()
		{
			SetResolution(1920, 1080, true);
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel => "PC";
		public static string processorType => "Stand-in CPU";
		public static string graphicsDeviceName => "Stand-in GPU";
		public static int graphicsMemorySize => 1024;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		// Nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	// No on-screen keyboard on the desktop; scripts only keep a reference.
	public class TouchScreenKeyboard
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	// Unity adds the required components when the script is added; the types are kept here.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
