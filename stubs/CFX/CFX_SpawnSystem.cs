// Stands in for Cartoon FX's CFX_SpawnSystem (the effect pool): hands out a free (inactive) copy of the effect,
// making a new copy when every pooled one is still playing.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem
{
	private static readonly Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
	{
		List<GameObject> pool;
		if(!m_pools.TryGetValue(sourceObj, out pool)) {
			pool = new List<GameObject>();
			m_pools[sourceObj] = pool;
		}
		pool.RemoveAll(o => o == null);

		GameObject next = pool.Find(o => !o.activeSelf);
		if(next == null) {
			next = (GameObject)Object.Instantiate(sourceObj);
			pool.Add(next);
		}
		next.SetActive(activateObject);
		return next;
	}
}
