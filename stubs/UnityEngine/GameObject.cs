// Stands in for the Unity engine: UnityEngine.GameObject (components, activation, tags, lookup by name and tag, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal string m_tag = "Untagged";
		internal int m_layer;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true, "Untagged", 0) { }

		internal GameObject(string name, bool active, string tag, int layer)
		{
			this.name = name;
			m_activeSelf = active;
			m_tag = tag;
			m_layer = layer;
			m_transform = new Transform();
			Attach(m_transform);
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// tag manager.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf)
						return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			PlayerLoop.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			c.m_transform = m_transform;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return m_transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb)
				PlayerLoop.Added(mb);
			return c;
		}

		public Component AddComponent(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
						return AddComponent(t);
			}
			Debug.LogError("AddComponent: no script named " + className);
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		/// <summary>
		/// Internal here, where Unity's GetComponents is public.
		/// </summary>
		internal T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(m_transform, includeInactive, list);
			return list.ToArray();
		}

		// the components of this object and its children, the inactive children skipped unless includeInactive
		internal List<T> InTree<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(m_transform, includeInactive, list);
			return list;
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			foreach (Component c in t.gameObject.m_components)
				if (c is T x && !c.m_destroyed)
					list.Add(x);
			foreach (Transform child in t.m_children)
				if (includeInactive || child.gameObject.m_activeSelf)
					Collect(child, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// to every script (disabled ones too) of an active object
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (activeInHierarchy && !SendToScripts(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// to every script (disabled ones too), as SendMessage and the engine's physics and visibility do; true when one has the method
		internal bool SendToScripts(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed)
					received |= Messages.Send(mb, methodName, value);
			return received;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in PlayerLoop.Objects())
					if (go.transform.m_parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			return PlayerLoop.FindActive(go => go.name == name);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return PlayerLoop.FindActive(go => go.m_tag == tag); }
	}
}
