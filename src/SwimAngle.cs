/*
 * Moves a fish in bursts along random angles. A coroutine waits a random interval, calls
 * BeforeBurst, waits 0.3 s, then UpdateAngle picks a new heading and resets the burst velocity.
 * FixedUpdate moves along that heading with a velocity that decays each step, and eases the z
 * rotation toward it.
 */
using UnityEngine;
using System.Collections;

public class SwimAngle : MonoBehaviour 
{
	public RangeFloatClass	m_angleRange;
	public RangeFloatClass	m_updateAngleRate;
	public float			m_burstSpeed = 80;
	
	protected tk2dSprite	m_mySprite;
	protected Vector3		m_angleVec;
	protected float			m_burstVelocity;
	protected float 		m_angle = 35;   // In degrees
	protected float 		m_ySpeed = 4;
	protected float			m_rotateAngle;
	protected FishCreature	m_fishCreature;
	
	// Use this for initialization
	void Start () 
	{
		m_fishCreature = GetComponent<FishCreature>();
		// store initial random burst angle
		m_angle = m_angleRange.getValue;
		
		m_ySpeed = m_ySpeed / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
		
		m_mySprite = GetComponent<tk2dSprite>();
		StartCoroutine( UpdateIt() );
	}
	
	protected virtual void BeforeBurst()
	{
		// Nothing to do here, but can be overridden for other uses
	}
	
	protected IEnumerator UpdateIt()
	{
		while( true )
		{
			// wait for next update
			yield return new WaitForSeconds( m_updateAngleRate.getValue );
			
			BeforeBurst();
			
			// wait for "Burst animation End"
			yield return new WaitForSeconds( 0.3f );

			UpdateAngle();
		}
	}
	
	protected virtual void UpdateAngle()
	{
		m_angle = m_angleRange.getValue;
		
		// Facing 1 adds 180° so the heading points left. Example: 30 becomes 210, whose cosine is
		// negative.
		if( m_fishCreature.FaceDirection > 0 ){
			m_angle += 180.0f;
		}
		
		m_rotateAngle = m_angle;
		m_angleVec = new Vector3( Mathf.Cos( m_angle * Mathf.Deg2Rad ) * 1.0f, Mathf.Sin( m_angle * Mathf.Deg2Rad ) * 1.0f, 0.0f );
		
		// if out of Boundary, turn around
		if( !gameObject.GetComponent<FishCreature>().IsFishWithinBoundary() )
		{
			// Out of bounds, the heading is replaced by a horizontal vector toward a random x
			// inside the boundaries.
			m_angleVec = new Vector3( Random.Range( LevelControlManager.Instance.BoundaryLeft, LevelControlManager.Instance.BoundaryRight ), transform.position.y, transform.position.z ) - transform.position;
			
		}
		
		m_angleVec.Normalize();
		
		// Every new heading restarts at full burst speed, which FixedUpdate then decays.
		m_burstVelocity = m_burstSpeed / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
	}
	
	protected virtual void FixedUpdate () 
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		// Update position ( based on angle speed )
		Vector3 newPos = transform.position;
		newPos.x += m_angleVec.x * m_ySpeed * Time.fixedDeltaTime * m_burstVelocity;
		newPos.y += m_angleVec.y * m_ySpeed * Time.fixedDeltaTime * m_burstVelocity;
		
		// Dividing by 1.01 each step gives a slow decay: after 100 steps about 37% of the speed
		// remains.
		m_burstVelocity /= 1.01f;
		
		transform.position = newPos;
		
		Vector3 newRotation = transform.localEulerAngles;
        
		float newAngle = 0;
		// Leftward headings between 90 and 270 are reduced by 180, so 210 gives a 30° tilt instead
		// of an upside-down sprite.
		if (m_rotateAngle > 90.0f && m_rotateAngle < 270.0f) 
		{
            newAngle = m_rotateAngle - 180.0f;
        } 
		else 
		{
            newAngle = m_rotateAngle;
        }
        
        // Closes a share of the remaining angle gap each step. Example: with a 0.02 s fixed step,
        // 8% of the gap closes per step.
        newRotation.z += Mathf.DeltaAngle( newRotation.z, newAngle ) * Time.fixedDeltaTime * 4;
		transform.localEulerAngles = newRotation;
	}
}
