// Stands in for the Unity engine: UnityEngine.Component and Behaviour (the shortcuts to the GameObject and its parts).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal Transform m_transform;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_transform; } }
		public string tag { get { return m_gameObject.tag; } }
		public Collider collider { get { return m_gameObject.GetComponent<Collider>(); } }
		public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }

		public bool CompareTag(string tag) { return m_gameObject.tag == tag; }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		// a copy made by Instantiate starts fresh: not awake, no coroutines, no invokes
		internal virtual void ResetEngineState() { m_destroyed = false; m_keepOnLoad = false; }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (this is MonoBehaviour mb)
					PlayerLoop.EnabledChanged(mb);
			}
		}
	}
}
