/*
 * Tags a GameObject with an ObjectIdentity so other code can tell kinds apart.
 */
using UnityEngine;

public class GameObjectIdentity : MonoBehaviour 
{
	[SerializeField] protected 	ObjectIdentity	m_identity;
	
	public ObjectIdentity Identity{
		get{
			return m_identity;
		}
		set{
			m_identity = value;
		}
	}
}
