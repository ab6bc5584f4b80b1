/*
 * Holds a ring mine's sprite, power type and owning pointer collider.
 */
using UnityEngine;

public class MineSelection : MonoBehaviour {

	public tk2dBaseSprite m_bodySprite;
	public GlobalDefination.PowerType m_powerType { get; set; }
	public GameObject m_myReference { get; set; }

}
