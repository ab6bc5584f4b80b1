using UnityEngine;
using System.Collections.Generic;

// A pool of clones of one prefab (PoolingManager keeps one per fish prefab). The clones wait inactive;
// GetElement hands one out still inactive (the caller places and activates it) and makes a new clone when
// all are out; ReleaseElement deactivates it and takes it back.
public class PoolingSystem<T> where T : Object
{
	// Unity hides the waiting clones from the editor's hierarchy window with this; there is no such window here.
	public static bool hideInHierarchy = false;

	// where a clone released "out of the way" waits, far from every camera
	private static readonly Vector3 OUT_OF_THE_WAY_POSITION = new Vector3(0f, 100000f, 0f);

	private T m_prefab;
	private List<T> m_available;

	/// <summary>
	/// Pre-builds _count inactive clones.
	/// </summary>
	public PoolingSystem(T _prefab, int _count)
	{
		m_prefab = _prefab;
		m_available = new List<T>();
		for (int i = 0; i < _count; ++i)
		{
			m_available.Add(createElement());
		}
	}

	private T createElement()
	{
		T _element = Object.Instantiate(m_prefab) as T;
		getGameObject(_element).SetActive(false);
		return _element;
	}

	private static GameObject getGameObject(T _element)
	{
		// T must be a GameObject or a Component; anything else throws on the next cast.
		GameObject _go = _element as GameObject;
		if (_go != null)
			return _go;
		return (_element as Component).gameObject;
	}

	public T GetElement()
	{
		while (m_available.Count > 0)
		{
			// Takes from the end, so the last released clone goes out first. Clones destroyed
			// while waiting are skipped.
			T _element = m_available[m_available.Count - 1];
			m_available.RemoveAt(m_available.Count - 1);
			if (_element != null)
				return _element;
		}
		return createElement();
	}

	public void ReleaseElement(T _element, bool _outOfTheWay)
	{
		// Null and already-waiting elements are ignored, so a double release never hands the same
		// clone out twice.
		if (_element == null || m_available.Contains(_element))
			return;

		GameObject _go = getGameObject(_element);
		_go.SetActive(false);
		// Detached so that destroying its former parent does not destroy the pooled clone.
		_go.transform.parent = null;
		if (_outOfTheWay)
			_go.transform.position = OUT_OF_THE_WAY_POSITION;
		m_available.Add(_element);
	}
}
