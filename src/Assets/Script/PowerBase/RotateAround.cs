/*
 * Orbits this object around another object's current position about the world z axis, and can
 * switch itself off after a set time. Nothing moves or counts while the game is paused.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public GameObject rotateAroundTarget;
    public float velocity;
    public bool selfDeactivate;
    public float selfDeactivateTime;
    private float m_timer; 
	void Update ()
    {
        if(GameSystem.IsPaused)
            return;
        
        Vector3 target = rotateAroundTarget.transform.position;
        // velocity is in degrees per second, scaled by frame time.
        transform.RotateAround(target,Vector3.forward, velocity * Time.deltaTime);

        if(selfDeactivate)
        {
            m_timer += Time.deltaTime;
            if( m_timer >= selfDeactivateTime)
            {
                // The timer is reset so a reactivated object gets the full selfDeactivateTime
                // again.
                m_timer = 0f;
                this.gameObject.SetActive(false);
            }
        }

	}
}
