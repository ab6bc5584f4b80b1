// Stands in for the Unity engine: UnityEngine.Application, Screen and Debug (a desktop player writing to the console).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		internal static int s_loadedLevel;

		/// <summary>
		/// Always LinuxPlayer, whatever the host; Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return s_loadedLevel < PlayerLoop.s_scenes.Length ? PlayerLoop.s_scenes[s_loadedLevel] : ""; } }
		public static bool isLoadingLevel { get { return PlayerLoop.s_pendingLevel >= 0; } }

		// UNITY_PERSISTENT_DATA_PATH, else a folder under the home directory
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// the level loads at the end of the frame
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= PlayerLoop.s_scenes.Length)
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				PlayerLoop.s_pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = Array.IndexOf(PlayerLoop.s_scenes, name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				PlayerLoop.s_pendingLevel = index;
		}

		/// <summary>
		/// Only logs the address; Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit() { PlayerLoop.IsQuit = true; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Width, height and dpi are fixed values here; Unity reports the real screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}
