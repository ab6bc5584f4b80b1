/*
 * Scrolls a cloud left at a random speed picked in Start and wraps it from past the left screen
 * edge to just past the right one. It freezes while farther than one screen height from the
 * player, or for good once StopAnimation is called.
 */
using UnityEngine;

public class CloudControl : MonoBehaviour {
	public float m_minSpeed;
	public float m_maxSpeed;
	private float m_speed;
	private float m_screenOffset;
	private bool m_stop;
	
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		m_speed = UnityEngine.Random.Range(m_minSpeed , m_maxSpeed);
		m_screenOffset = Mathf.Abs(Util.Gettk2dSpriteSize(gameObject).x)/2;
	}
	
	// Update is called once per frame
	void Update () {
		if( Vector3.Distance( PlayerControlSystem.Instance.m_transform.position , transform.position) > ScreenManager.Instance.Height || m_stop)
			return;
		
		// Wraps once the sprite's right edge (x plus half its width) passes the left screen edge.
		// It then reappears with its left edge on the right screen edge.
		if(transform.localPosition.x + m_screenOffset < - ScreenManager.Instance.Width /2){
			Vector3 newPos = transform.localPosition;
			newPos.x = ScreenManager.Instance.Width /2 + m_screenOffset;
			transform.localPosition = newPos;
		}
		transform.Translate( m_speed * Time.deltaTime * Vector3.left );
	}
	
	public void StopAnimation(){
		m_stop = true;
	}
}
