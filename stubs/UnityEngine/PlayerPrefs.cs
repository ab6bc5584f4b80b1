// Stands in for the Unity engine: UnityEngine.PlayerPrefs (one JSON file in Application.persistentDataPath).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
					Load();
				return s_values;
			}
		}

		internal static void Load()
		{
			string path = FilePath;
			s_values = File.Exists(path)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? new Dictionary<string, object>()
				: new Dictionary<string, object>();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		/// <summary>
		/// Each set writes the file at once here, unlike Unity, which keeps changes in memory until
		/// Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }

		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
