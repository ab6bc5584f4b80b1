/*
 * SwimAngle variant whose physics step moves along the burst direction with decaying speed but
 * never rotates the object.
 */
using UnityEngine;

public class RandomBurstAngle : SwimAngle 
{
	protected override void FixedUpdate () 
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		Vector3 newPos = transform.position;
		newPos.x += m_angleVec.x * m_ySpeed * Time.fixedDeltaTime * m_burstVelocity;
		newPos.y += m_angleVec.y * m_ySpeed * Time.fixedDeltaTime * m_burstVelocity;
		
		m_burstVelocity /= 1.01f;
		
		transform.position = newPos;
	}
}
