/*
 * Lets a collider child reach its fish: Awake caches the FishCreature found on the transform's
 * parent.
 */
using UnityEngine;

public class FishCollider : MonoBehaviour 
{
	public FishCreature m_fishCreature{ get; private set; }
	
	// Use this for initialization
	void Awake () 
	{
		useGUILayout = false;
		m_fishCreature = transform.parent.gameObject.GetComponent<FishCreature>();
	}
}
