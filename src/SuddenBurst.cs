/*
 * Makes a fish lunge periodically. A coroutine squashes the sprite for 0.2 s, restores it, sets a
 * burst velocity opposite in sign to FaceDirection, then waits a random interval. FixedUpdate
 * moves along world x by that velocity. The loop is started again each time the Creature's m_init
 * event fires.
 */
using UnityEngine;
using System.Collections;

public class SuddenBurst : MonoBehaviour 
{
	public RangeFloatClass	m_waitForNextBurst;
	public float			m_burstSpeed = 80;
	
	tk2dSprite				m_mySprite;
	float					m_burstVelocity;
	
	// Use this for initialization
	void Start () 
	{
		m_mySprite = GetComponent<tk2dSprite>();
		OnInitFromPooling();
		
		GetComponent<Creature>().m_init += OnInitFromPooling;
	}
	
	void OnInitFromPooling()
	{
		StartCoroutine( UpdateBurst() );
	}
	
	IEnumerator UpdateBurst()
	{
		while( true )
		{
			const float scaleDuration = 0.2f;
			Holoville.HOTween.HOTween.To( m_mySprite, scaleDuration, "scale", new Vector3( 0.6f, 1.3f, 1.0f ), false );
			yield return new WaitForSeconds( scaleDuration );
			Holoville.HOTween.HOTween.To( m_mySprite, scaleDuration, "scale", Vector3.one, false );
			
			m_burstVelocity = m_burstSpeed / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
			// FaceDirection 1 gives negative x, the same world direction FishCreature swims for
			// m_dir 1.
			m_burstVelocity = m_burstVelocity * -GetComponent<FishCreature>().FaceDirection;
			
			// wait for next Burst
			yield return new WaitForSeconds( m_waitForNextBurst.getValue );
		}
	}
	
	void FixedUpdate () 
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		Vector3 newPos = transform.position;
		newPos.x += Time.fixedDeltaTime * m_burstVelocity;
		
		// Dividing by 1.03 each step decays the lunge: after 50 steps about 23% of the speed
		// remains.
		m_burstVelocity /= 1.03f;
		
		transform.position = newPos;
	}
}
