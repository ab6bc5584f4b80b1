using UnityEngine;

public class FloatingBoat : MonoBehaviour 
{
	public float	m_waveLength = 2.0f;
	public float	m_waveAmplitude = 10;
	public bool 	m_customWaveAmplitude = true;		// False = this script will take into account waveLength to calculate the waveAmplitude

	float m_range;
	
	// Use this for initialization
	void Start ()
	{
		if( m_customWaveAmplitude == false )
		{
			// Derives the amplitude from the wave length; 2.0 / 30 gives about 0.067.
			m_waveAmplitude = m_waveLength / 30.0f;
		}
		
		// A random frequency factor keeps boats from bobbing in step.
		m_range = Random.Range( 1.0f, 1.4f );
	}
	
	void FixedUpdate () 
	{
		Vector3 newPos = transform.localPosition;
		// Not scaled by delta time, so the full amplitude is added every fixed step.
		newPos.y += Mathf.Sin( Time.time * m_waveLength * m_range ) * m_waveAmplitude;
		transform.localPosition = newPos;
	}
}
