/*
 * Scrolls a background fish sprite vertically against the player's vertical speed, fades it in as
 * the player's y nears m_startAppearPosY, and wraps it between the top and bottom half-screen
 * edges. Start forces the start height to -80 and makes the sprite fully transparent.
 */
using UnityEngine;

public class FishParallaxScrolling : MonoBehaviour 
{
	public float m_speed;
	public float m_startAppearPosY;
	
	protected tk2dSprite 	m_sprite;
	protected Transform		m_transform;
	
	// Use this for initialization
	void Start () 
	{
		m_startAppearPosY = -80.0f;
		m_transform = transform;
		m_sprite = GetComponent<tk2dSprite>();
		m_sprite.color = new Color( m_sprite.color.r, m_sprite.color.g, m_sprite.color.b, 0.0f );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		// Moves downward scaled by the player's YSpeed times 1.2, so it is still when the player
		// is still.
		m_transform.Translate( Vector3.down * m_speed * Time.deltaTime * ( PlayerControlSystem.Instance.YSpeed * 1.2f ) );
		
		// Within the 40-unit band above the start height, alpha is 1 - |playerY - start| / 20.
		// Example: a player at -70 gives 0.5, and at -80 gives 1.
		if( PlayerControlSystem.Instance.m_transform.position.y <= m_startAppearPosY + 40 )
		{
			if( PlayerControlSystem.Instance.m_transform.position.y >= m_startAppearPosY )
			{
				m_sprite.color = new Color( m_sprite.color.r, m_sprite.color.g, m_sprite.color.b, 1.0f - Mathf.Abs( PlayerControlSystem.Instance.m_transform.position.y - m_startAppearPosY ) / 20 );
			}
		}
		
		// Crossing either half-screen edge moves the sprite to the opposite edge, keeping it
		// looping.
		if( m_transform.localPosition.y < -ScreenManager.Instance.Height/2 )
		{
			m_transform.localPosition = new Vector3( m_transform.localPosition.x, ScreenManager.Instance.Height/2, m_transform.localPosition.z );
		}
		else if( m_transform.localPosition.y > ScreenManager.Instance.Height/2 )
		{
			m_transform.localPosition = new Vector3( m_transform.localPosition.x, -ScreenManager.Instance.Height/2, m_transform.localPosition.z );
		}
	}
}
