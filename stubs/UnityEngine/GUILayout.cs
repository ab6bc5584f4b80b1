// Stands in for the Unity engine: UnityEngine.GUILayout (draws nothing; a Button answers a press queued by the player or a test).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		static readonly List<string> s_presses = new List<string>();

		// the next Button(label) returns true once
		public static void QueuePress(string label) { s_presses.Add(label); }

		/// <summary>
		/// Draws nothing and is true only when a queued press for this label is taken; Unity draws
		/// the button and reports a click.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return s_presses.Remove(text); }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
				if (s_presses.Remove(texts[i]))
					return i;
			return selected;
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }

		internal static void Reset() { s_presses.Clear(); }
	}
}
