/*
 * Each frame slides m_moveTrans against the device's sideways tilt: acceleration x times 0.2,
 * capped at 0.1 units per frame, then local x is clamped to -1..1; e.g. acceleration.x 0.3 moves
 * it -0.06.
 */
using UnityEngine;

public class BgAccelerometerMove : MonoBehaviour {
	public Transform m_moveTrans;
	private Vector3 m_moveVel = Vector3.zero;
	private float m_gap = 0.2f;
	// Update is called once per frame
	void Update () {
		m_moveVel.x += -Input.acceleration.x * m_gap;
		
		float maxMagnitude = 0.1f;
		if(m_moveVel.magnitude > maxMagnitude){
			m_moveVel = m_moveVel.normalized * maxMagnitude;
		}
		
		float maxMove = 1f;
		
		m_moveTrans.transform.Translate(m_moveVel);
		m_moveVel = Vector3.zero;
		Vector3 pos = m_moveTrans.transform.localPosition;
		pos.x = Mathf.Clamp(pos.x, -maxMove, maxMove);
		m_moveTrans.transform.localPosition = pos;
	}
}
