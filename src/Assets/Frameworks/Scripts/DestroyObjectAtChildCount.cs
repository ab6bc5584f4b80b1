/*
 * Destroys this GameObject once its direct child count is at or below m_childCountToDestroy,
 * checked by a coroutine every five seconds, first after one wait.
 */
using UnityEngine;
using System.Collections;

public class DestroyObjectAtChildCount : MonoBehaviour {

	public int m_childCountToDestroy;
	
	private Transform m_myTransform;
	private float m_updateRate = 5f;


	// Use this for initialization
	void Start () {
		m_myTransform = transform;
		StartCoroutine(UpdateDestroy());
	}

	IEnumerator UpdateDestroy () {
		while(true)
		{	
			yield return new WaitForSeconds(m_updateRate);
			if(m_myTransform.childCount <= m_childCountToDestroy)
			{
				Destroy(gameObject);		
			}
		}
	}
}
