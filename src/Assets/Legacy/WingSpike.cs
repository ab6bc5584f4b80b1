/*
 * A spike stays still until flyUp detaches it and moves it up every unpaused frame. It destroys
 * itself on touching the camera bullet boundary, but only after launch.
 */
using UnityEngine;

public class WingSpike : MonoBehaviour
{
	public float velocity;
	
	delegate void updateFunc ();
	updateFunc m_update;
	
	Vector3 m_upDir;
	
	void Update ()
	{
		if (GameSystem.IsPaused) {
			return;
		}
		
		if (m_update != null) {
			m_update ();
		}
	}
	
	void Start ()
	{
		useGUILayout = false;
	}
	public void flyUp ()
	{
		gameObject.transform.parent = null;
		m_upDir = Vector3.up;
		
		m_update = new updateFunc (updatePosition);
	}
	
	void updatePosition ()
	{
		// Moves velocity units per frame along its own up axis. The step is not scaled by
		// deltaTime.
		transform.Translate (m_upDir * velocity);
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (m_update == null) {
			return;
		}
		
		if (collider.gameObject.tag == CameraCollider.m_cameraBulletBoundary) {
			Destroy (gameObject);	
		} 
	}
}
