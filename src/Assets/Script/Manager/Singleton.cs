using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance = null;

	// the scene's object of type T; looked up again once the cached one is destroyed
	public static T Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = FindObjectOfType(typeof(T)) as T;
			return m_instance;
		}
	}
}
