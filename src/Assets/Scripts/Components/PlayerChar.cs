/*
 * Keeps the boat flame's world yaw at -90 or 90 to match whether the character is mirrored by a
 * negative x scale, and plays the attack and keep clips on a tk2d sprite animator.
 */
using UnityEngine;

public class PlayerChar : MonoBehaviour
{
    public GameObject m_boatFlame;
	public GameObject m_playerCharAnim;
	
	Vector3 m_boatFlameAngles;
	
	void Start()
	{
		useGUILayout = false;
	}
	

	void Update()
	{
		if (transform.localScale.x < 0)
		{
			m_boatFlameAngles = m_boatFlame.transform.eulerAngles;
			m_boatFlameAngles.y = -90;
		}
		else
		{
			m_boatFlameAngles = m_boatFlame.transform.eulerAngles;
			m_boatFlameAngles.y = 90;
		}
		
		m_boatFlame.transform.eulerAngles = m_boatFlameAngles;
	}
	
	public void PlayAttack()
	{
		m_playerCharAnim.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("Char01AttackAnim", 1);
	}
	
	public void PlayerKeep()
	{
		m_playerCharAnim.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("Char01KeepAnim", 1);
	}
	
}
