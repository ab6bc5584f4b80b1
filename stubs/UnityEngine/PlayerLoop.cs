// Stands in for the Unity engine: the player loop that drives every MonoBehaviour (the public static driver for the player and the tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_sorted;
		static int s_seq;
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_timedDestroys = new List<KeyValuePair<Object, float>>();
		static double s_fixedAccumulator;
		static Dictionary<string, int> s_executionOrder;

		internal static string[] s_scenes = new string[0];
		internal static int s_pendingLevel = -1;

		public static bool IsQuit { get; internal set; }

		// raised at the end of the frame that asked for a level, before it loads (a level is not loaded once the application quits)
		public static event Action<int> LevelLoading;

		// raised once the old scene is gone, before OnLevelWasLoaded: there are no scene files, so the new scene's objects are made here
		public static event Action<int> LevelLoaded;

		// the build settings: scene names by index
		public static void SetScenes(params string[] names)
		{
			s_scenes = names ?? new string[0];
		}

		// one frame: fixed steps (FixedUpdate, triggers), Start, Update, Invoke, coroutines, LateUpdate, OnGUI, then the end of the frame
		public static void Step(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixedStep();
				RunStarts();
				Broadcast("FixedUpdate");
				Physics.Step();
				RunCoroutines(true);
				Time.EndFixedStep();
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			Broadcast("LateUpdate");
			Visibility.Step();
			Broadcast("OnGUI");
			EndOfFrame();
		}

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames && !IsQuit; i++)
				Step(deltaTime);
		}

		// the application goes to the background (true) or comes back (false)
		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		// destroys everything (no messages), clears time, input and queued presses, reloads PlayerPrefs
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				MarkDestroyed(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_sorted = null;
			s_destroyQueue.Clear();
			s_timedDestroys.Clear();
			s_fixedAccumulator = 0;
			s_pendingLevel = -1;
			IsQuit = false;
			Application.s_loadedLevel = 0;
			Time.Reset();
			Input.Reset();
			GUILayout.Reset();
			Physics.Reset();
			Visibility.Reset();
			PlayerPrefs.Load();
		}

		// ---- object registry ----

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static List<GameObject> Objects() { return s_objects.FindAll(o => !o.m_destroyed); }

		// the first active object that matches
		internal static GameObject FindActive(Predicate<GameObject> match) { return s_objects.Find(go => go.activeInHierarchy && match(go)); }

		// the components of type T on active objects
		internal static List<T> ActiveComponents<T>()
		{
			var list = new List<T>();
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					list.AddRange(go.GetComponents<T>());
			return list;
		}

		internal static void Added(MonoBehaviour mb)
		{
			Track(mb);
			if (mb.gameObject.activeInHierarchy)
				Wake(new List<MonoBehaviour> { mb });
		}

		// the components of a fresh copy made by Instantiate
		internal static void Instantiated(GameObject root)
		{
			foreach (MonoBehaviour mb in root.InTree<MonoBehaviour>(true))
				Track(mb);
			if (root.activeInHierarchy)
				Wake(root.InTree<MonoBehaviour>(false));
		}

		static void Track(MonoBehaviour mb)
		{
			mb.m_seq = ++s_seq;
			s_behaviours.Add(mb);
			s_sorted = null;
		}

		// Awake (once) and OnEnable, one script after the other, in execution order
		static void Wake(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour mb in Order(list))
			{
				if (!Live(mb) || !mb.gameObject.activeInHierarchy)
					continue;
				if (!mb.m_awake)
				{
					mb.m_awake = true;
					Messages.Call(mb, "Awake");
				}
				if (mb.m_enabled && Live(mb) && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive)
				return;
			// the scripts that are active when go is
			List<MonoBehaviour> scripts = go.InTree<MonoBehaviour>(false);
			if (now)
			{
				Wake(scripts);
				return;
			}
			foreach (MonoBehaviour mb in scripts)
			{
				mb.StopAllCoroutines();
				if (mb.m_awake && mb.m_enabled)
					Messages.Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_awake || !mb.gameObject.activeInHierarchy)
				return;
			Messages.Call(mb, mb.m_enabled ? "OnEnable" : "OnDisable");
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!s_destroyQueue.Contains(obj))
				s_destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				List<MonoBehaviour> scripts = go.InTree<MonoBehaviour>(true);
				foreach (MonoBehaviour mb in scripts)
					if (active && mb.gameObject.activeInHierarchy && mb.m_awake && mb.m_enabled)
						Messages.Call(mb, "OnDisable");
				foreach (MonoBehaviour mb in scripts)
					if (mb.m_awake)
						Messages.Call(mb, "OnDestroy");
				go.transform.Detach();
				MarkDestroyed(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_awake)
				{
					if (mb.m_enabled && mb.gameObject.activeInHierarchy)
						Messages.Call(mb, "OnDisable");
					Messages.Call(mb, "OnDestroy");
				}
				c.gameObject.m_components.Remove(c);
				MarkDestroyed(c);
			}
			else
				obj.m_destroyed = true;
		}

		static void MarkDestroyed(Object obj)
		{
			obj.m_destroyed = true;
			if (obj is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				mb.m_invokes.Clear();
				s_behaviours.Remove(mb);
				s_sorted = null;
			}
			if (obj is GameObject go)
			{
				s_objects.Remove(go);
				foreach (Component c in go.m_components)
					MarkDestroyed(c);
				foreach (Transform child in go.transform.m_children.ToArray())
					MarkDestroyed(child.gameObject);
			}
		}

		static void EndOfFrame()
		{
			float now = Time.time;
			foreach (var d in s_timedDestroys.FindAll(d => d.Value <= now))
			{
				s_timedDestroys.Remove(d);
				if (!s_destroyQueue.Contains(d.Key))
					s_destroyQueue.Add(d.Key);
			}
			while (s_destroyQueue.Count > 0)
			{
				Object obj = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
			if (s_pendingLevel >= 0 && LevelLoading != null)
				LevelLoading(s_pendingLevel);
			if (s_pendingLevel >= 0 && !IsQuit)
				LoadLevel(s_pendingLevel);
			Input.EndFrame();
		}

		// everything not kept by DontDestroyOnLoad goes; the survivors hear OnLevelWasLoaded
		static void LoadLevel(int index)
		{
			s_pendingLevel = -1;
			foreach (GameObject go in Objects())
				if (go.transform.m_parent == null && !go.m_keepOnLoad && !go.m_destroyed)
					DestroyNow(go);
			Application.s_loadedLevel = index;
			if (LevelLoaded != null)
				LevelLoaded(index);
			SendToAll("OnLevelWasLoaded", index);
		}

		// to every script of an active object, disabled ones too
		static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in Sorted())
				if (Live(mb) && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, message, arg);
		}

		// ---- per-frame passes ----

		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed; }

		static bool Running(MonoBehaviour mb) { return Live(mb) && mb.m_enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Sorted()
		{
			if (s_sorted == null)
				s_sorted = Order(s_behaviours);
			return new List<MonoBehaviour>(s_sorted);
		}

		static List<MonoBehaviour> Order(List<MonoBehaviour> list)
		{
			return list.OrderBy(mb => ExecutionOrder(mb.GetType())).ThenBy(mb => mb.m_seq).ToList();
		}

		// ScriptExecutionOrder.json beside the assembly: { "ClassName": order }, default 0, lower first
		static int ExecutionOrder(Type type)
		{
			if (s_executionOrder == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "ScriptExecutionOrder.json");
				s_executionOrder = new Dictionary<string, int>();
				try
				{
					if (File.Exists(path))
						s_executionOrder = JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(path)) ?? s_executionOrder;
				}
				catch (JsonException e)
				{
					Debug.LogException(e);
				}
			}
			return s_executionOrder.TryGetValue(type.Name, out int order) ? order : 0;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Sorted())
			{
				if (mb.m_started || !mb.m_awake || !Running(mb) || s_destroyQueue.Contains(mb))
					continue;
				mb.m_started = true;
				object result = Messages.Call(mb, "Start");
				if (result is System.Collections.IEnumerator routine)
					mb.StartCoroutine(routine);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Sorted())
				if (mb.m_started && Running(mb))
					Messages.Call(mb, message);
		}

		static void RunInvokes()
		{
			float now = Time.time;
			foreach (MonoBehaviour mb in Sorted())
			{
				if (mb.m_invokes.Count == 0)
					continue;
				foreach (var inv in mb.m_invokes.FindAll(i => i.Value <= now))
				{
					if (!Live(mb) || !mb.m_invokes.Remove(inv))
						continue;
					Messages.Call(mb, inv.Key);
				}
			}
		}

		static void RunCoroutines(bool fixedStep)
		{
			foreach (MonoBehaviour mb in Sorted())
				foreach (Coroutine co in mb.m_coroutines.ToArray())
					if (Live(mb) && co.Ready(fixedStep))
						co.MoveNext();
		}
	}

	// Finds message methods by name on a script and its bases, private ones too; an exception goes to the log.
	static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();

		// the overload that takes the argument (or none), else any; null when the script has no such method
		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			if (s_cache.TryGetValue((type, name, hasArg), out MethodInfo found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return s_cache[(type, name, hasArg)] = list.Find(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? list.FirstOrDefault();
		}

		internal static object Call(MonoBehaviour mb, string name) { return Invoke(mb, Find(mb.GetType(), name, false), null); }
		internal static object Call(MonoBehaviour mb, string name, object arg) { return Invoke(mb, Find(mb.GetType(), name, true), arg); }

		internal static bool Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, arg != null);
			Invoke(mb, m, arg);
			return m != null;
		}

		// a value-type parameter left without an argument gets its default
		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			if (m == null)
				return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}
	}
}
