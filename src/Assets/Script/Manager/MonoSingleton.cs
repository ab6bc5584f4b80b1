/*
 * Keeps one instance of T: Instance takes a scene object or creates one kept across scene loads.
 * Init runs once, on that instance only, from whichever of Awake, Instance or createInstance
 * reaches it first. Subclasses set up in init, and an Awake override must call base.Awake.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance = null;
	private bool m_isInited = false;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(T)) as T;
				if (m_instance == null)
					createInstance();
				else
					m_instance.initOnce();
			}
			return m_instance;
		}
	}

	public static bool isInstanceReady
	{
		get { return m_instance != null; }
	}

	public static void createInstance()
	{
		if (m_instance != null)
			return;

		GameObject go = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(go);
		m_instance = go.AddComponent<T>();
		m_instance.initOnce();
	}

	protected virtual void Awake()
	{
		if (m_instance == null)
			m_instance = this as T;
		if (m_instance == this)
			initOnce();
	}

	private void initOnce()
	{
		if (m_isInited)
			return;
		m_isInited = true;
		init();
	}

	protected virtual void init()
	{
	}
}
