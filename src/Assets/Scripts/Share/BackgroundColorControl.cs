/*
 * Tints a gradient background sprite between two colors by how far the player has moved
 * vertically, and fades a dark overlay sprite with a tween. Start caches the sprite and the
 * vertical range, using a fixed height converted from 2500 on the BLUEHOLE map. It then sets the
 * start color, makes the overlay transparent at once, sizes the overlay from the game's light-area
 * value and applies the tint once. After that, Update recomputes the tint every 30th frame.
 */
using UnityEngine;
using Holoville.HOTween;

public class BackgroundColorControl : Singleton<BackgroundColorControl> {
	
	
	public GameObject m_colorGradientBackground;
	public Color m_fromColor;
	public Color m_toColor;
	public GameObject m_fishParallaxBackground;
	public GameObject m_darkGradientBackground;
	private tk2dSprite m_myColorGradientBackgroundSprite;
	private float m_maxLevelHeight;
	private float m_startPosY; 
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		m_myColorGradientBackgroundSprite = m_colorGradientBackground.GetComponent<tk2dSprite>();
		
		m_maxLevelHeight = LevelControlManager.Instance.GetMaxLevelHeight();
		if(GameSystem.Instance.GetCurrentFishMap() == GlobalDefination.GameMap.BLUEHOLE)
			m_maxLevelHeight = LevelControlManager.GET_PIXEL_BY_METER(2500);
		m_startPosY = LevelControlManager.m_startPosY;
		
		SetColorGradient(m_fromColor);
		SetDarkGradient(0f , 0f);
		m_darkGradientBackground.SetActive(true);
		
		UpdateMineLightArea();
		UpdateColorGradient();
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputing only when frameCount is a multiple of 30 throttles the update. The null
		// checks skip it while either singleton is missing.
		if(PlayerControlSystem.Instance != null && LevelControlManager.Instance != null && Time.frameCount % 30 == 0)
			UpdateColorGradient();
	}
	
	private void UpdateColorGradient(){
		// Ratio of the player's local y to the start-to-max range, made positive by Abs so the
		// sign of travel doesn't matter. For example, y = -300 with a range of 1200 gives 0.25,
		// which is then clamped to 0..1.
		float playerPosition = Mathf.Abs(PlayerControlSystem.Instance.m_transform.localPosition.y / (m_maxLevelHeight - m_startPosY));
		playerPosition = Mathf.Clamp( playerPosition , 0f , 1f);
		// Linear blend by that ratio. Alpha is forced to 1 afterwards so the background stays
		// opaque whatever alpha the two colors carry.
		Color newColor = m_fromColor + (m_toColor - m_fromColor) * playerPosition;
		newColor.a = 1f;
		SetColorGradient(newColor);
	}
	
	private void UpdateMineLightArea(){
		float dimensionValue = GameSystem.Instance.GetLightAreaValue;
		m_darkGradientBackground.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(dimensionValue, dimensionValue);
	}
	
	public void SetColorGradient(Color color){
		m_myColorGradientBackgroundSprite.color = color;
	}
	
	/// <summary>
	/// Tweens the overlay to white with the given alpha over duration seconds. Start passes a
	/// duration of 0 to make it transparent at once.
	/// </summary>
	public void SetDarkGradient(float alpha , float duration = 1f)
	{
		if(m_darkGradientBackground != null){
			HOTween.To( m_darkGradientBackground.GetComponent<tk2dBaseSprite>(), duration, new TweenParms().Prop("color", new Color(1f, 1f , 1f , alpha)));
		}
	}
}
