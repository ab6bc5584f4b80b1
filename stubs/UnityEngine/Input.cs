// Stands in for the Unity engine: UnityEngine.Input (values the player or a test sets).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		// GetKeyDown(key) is true during the next frame
		public static void PressKey(KeyCode key) { s_pressed.Add(key); }

		internal static void BeginFrame()
		{
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void EndFrame() { s_down.Clear(); }

		internal static void Reset()
		{
			s_pressed.Clear();
			s_down.Clear();
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
