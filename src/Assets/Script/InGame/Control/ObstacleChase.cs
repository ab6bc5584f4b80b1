/*
 * A small state machine for an obstacle. It waits in NONE until the player, in FLOAT mode, is more
 * than 10 units above it. It then chases by rising at its float speed with a sine shake, until it
 * is more than 50 units from where the chase began. It then stays in COOLDOWN, and this class has
 * no way out of that state. Nothing moves while the game is paused.
 */
using UnityEngine;

public class ObstacleChase : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		gameObject.GetComponent<Creature>().m_init += OnInitFromPooling;
		
		// Each random value is drawn once per Start, not per chase.
		m_shakeRateValue = m_shakeRate.getValue;
        m_shakeAmplitudeValue = m_shakeAmplitude.getValue;
        // The speed is divided by the camera unit of 20, so a value of 40 gives 2 units per
        // second.
        m_floatSpeedYValue = m_floatSpeedY.getValue / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
    }
	
	private void OnInitFromPooling()
	{
	}

    private enum ObstacleChaseState
    {
        CHASE,
        COOLDOWN,
        NONE
    }

    private ObstacleChaseState m_obstacleChaseState = ObstacleChaseState.NONE;

    // Update is called once per frame
    void Update()
    {
		if(GameSystem.IsPaused)	return;
		
        switch (m_obstacleChaseState)
        {
		case ObstacleChaseState.CHASE:
			// The distance is measured in world space from the position recorded when the chase
			// began.
			if(Vector3.Distance(m_onStartChasePos, gameObject.transform.position) > 50)
				m_obstacleChaseState = ObstacleChaseState.COOLDOWN;
			break;
            case ObstacleChaseState.COOLDOWN:
                break;
            case ObstacleChaseState.NONE:
                if (Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
                {
					// Higher y is up, so the player must be more than 10 units higher than the
					// obstacle.
					if(Singleton<PlayerControlSystem>.Instance.m_transform.position.y > gameObject.transform.position.y + 10)
					{
						m_obstacleChaseState = ObstacleChaseState.CHASE;
						
						m_onStartChasePos = gameObject.transform.position;
					}
                }

                break;

        }

        switch (m_obstacleChaseState)
        {
		case ObstacleChaseState.CHASE:
			Vector3 _pos = gameObject.transform.localPosition;
			// The per-frame x offset is deltaTime × sin(time × rate) × amplitude, so the amplitude
			// acts as a speed in units per second.
			_pos.x += Time.deltaTime * Mathf.Sin(Time.time * m_shakeRateValue) * m_shakeAmplitudeValue;
            _pos.y += m_floatSpeedYValue * Time.deltaTime;
        	gameObject.transform.localPosition = _pos;
			break;

            case ObstacleChaseState.COOLDOWN:
                break;

            case ObstacleChaseState.NONE:
                break;

        }

    }
	
	
	public RangeFloatClass m_floatSpeedY;
	private float m_floatSpeedYValue;
	
	private float m_shakeRateValue;
	
	private float m_shakeAmplitudeValue;
    
	public RangeFloatClass m_shakeRate;
	public RangeFloatClass m_shakeAmplitude;
	
	private Vector3 m_onStartChasePos;
}
