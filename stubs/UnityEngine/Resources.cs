// Stands in for the Unity engine: UnityEngine.Resources, TextAsset, AsyncOperation and ScriptableObject (text assets read from Resources/ beside the assembly).
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_text;
		public string text { get { return m_text; } }
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		// Resources/<path>.json|.txt|.bytes as a TextAsset; there are no other kinds of asset
		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(file) };
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}
