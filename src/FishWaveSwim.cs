/*
 * Bobs an object vertically by adding a sine of time, scaled by amplitude divided by the camera
 * unit and by the fixed step, on each unpaused physics step.
 */
using UnityEngine;

public class FishWaveSwim : MonoBehaviour 
{
	public float 	m_waveAmplitude = 10;
	
	private float	m_waveAmplitudeValue;
	
	// Use this for initialization
	void Start ()
	{
		m_waveAmplitudeValue = m_waveAmplitude / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
	}
	
	void FixedUpdate () 
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		Vector3 newPos = transform.localPosition;
		
		newPos.y += Mathf.Sin( Time.time * 2.0f ) * m_waveAmplitudeValue * Time.fixedDeltaTime;
		transform.localPosition = newPos;
	}
}
