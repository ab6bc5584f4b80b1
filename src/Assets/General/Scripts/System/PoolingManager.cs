/*
 * Builds one pool per configured fish prefab in Start and sets the static m_isReady once all are
 * built. Lookups match a prefab's instance id against a list kept parallel to the pools.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingManager : MonoBehaviour {
	
	private List<PoolingSystem<GameObject>> m_fishPooling;
	public List<FishPooling> m_fishPoolingList;
	private List<int> m_fishDict;
	public static bool m_isReady = false;
	public bool m_hideInHierarchy;
	
	void Start () {
		PoolingSystem<GameObject>.hideInHierarchy = m_hideInHierarchy;
		m_fishPooling = new List<PoolingSystem<GameObject>>();
		m_fishDict = new List<int>();
		
		for (int i = 0; i < m_fishPoolingList.Count; ++i) {
			PoolingSystem<GameObject> ps = new PoolingSystem<GameObject>(m_fishPoolingList[i].m_fish, m_fishPoolingList[i].m_numToPool);
			m_fishPooling.Add(ps);
			// m_fishDict and m_fishPooling share indices, so position i names pool i.
			m_fishDict.Add(m_fishPoolingList[i].m_fish.GetInstanceID());
		}
		m_isReady = true;
	}
	
	public GameObject GetElement(GameObject obj) {
		// The prefab must be one listed in m_fishPoolingList.
		int i = m_fishDict.IndexOf(obj.GetInstanceID());
			
		GameObject element = m_fishPooling[i].GetElement();
		// Stores the pool index on the clone so ReleaseElement can find its pool without the
		// prefab.
		element.GetComponent<Creature>().m_poolingId = i;
		return element;
	}
	
	public void ReleaseElement(GameObject obj, bool outOfTheWay = false) {
		int id = obj.GetComponent<Creature>().m_poolingId;
		m_fishPooling[id].ReleaseElement(obj, outOfTheWay);
	}
}

[System.Serializable]
public class FishPooling {
	public GameObject m_fish;
	public int m_numToPool;
}
