/*
 * Builds the vertical level as a stack of spawn-area box colliders. Each area covers a meter
 * section turned into world units, and the areas go downward from m_startPosY. Awake clears game
 * data and sets the horizontal bounds from the screen width. Start sizes and names the areas, then
 * creates area 0, the bottom background, the best-depth marker and the burst limit line. New areas
 * are created lazily: entering the newest area creates the next one. Camera enter and exit events
 * on areas are forwarded to subscribers with the area index. The helpers at the end convert
 * between meters of depth and y positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelControlManager : Singleton<LevelControlManager>
{
	#region inherited
	void Awake ()
	{
		useGUILayout = false;
		
		// Runs in Awake, before any Start method of objects in the loaded scene.
		GameDataManager.Reset();
		
		m_gameBoundaryWidth = ScreenManager.Instance.Width;
		// The bounds are symmetric around x = 0; for a width of 640 they are -320 and 320.
		m_gameBoundaryLeft = -ScreenManager.Instance.Width / 2;
		m_gameBoundaryRight = -m_gameBoundaryLeft;
	}

	// Use this for initialization
	void Start ()
	{
		// For example, m_totalMeter 200 with a 25 m first section and 50 m areas gives ceil(225 /
		// 50) = 5 areas.
		m_areaLength = Mathf.CeilToInt((m_totalMeter + firstSectionMeter)/m_meterByArea);
		// The names array is static and is replaced each time a level starts.
		m_spawnAreaColliderName = new string[m_areaLength];
		for (int i = 0; i < m_areaLength; i++)
			m_spawnAreaColliderName[i] = "SpawnArea" + i;
		m_spawningList = new List<GameObject>();
		CreateSpawnArea(0);
		CreateBottomBackground();
		CreateBestDepthIndicator();
		
		// If the limit is still zero here, the setter hides the line and sets the limit to the
		// full level depth.
		MineTailLevelLimit = m_burstAllowLimit;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Sending the app to the background opens the pause popup through Restart.
		if(pauseStatus)
			Singleton<InGameControl>.Instance.Restart();
	}
	#endregion
	
	#region public mono member
	private float m_gameBoundaryWidth;
	public GameObject m_spawningArea;
	public GameObject m_bottom;
	private GameObject m_bottomSprite;
	public GameObject m_bestDepthIndicatorPrefab;
	private GameObject m_bestDepthIndicator;
	
	public GameObject m_burstAllowLimitLine;
	private float m_burstAllowLimit; // meter of bar limit for bubble tail
	#endregion
	
	private float m_gameBoundaryLeft, m_gameBoundaryRight;
	public PoolingManager m_poolingManager;
	public ComboSystem m_comboSystem;
	
	private List<GameObject> m_spawningList;
	
	private void CreateBestDepthIndicator()
	{
		m_bestDepthIndicator = Instantiate(m_bestDepthIndicatorPrefab) as GameObject;
		m_bestDepthIndicator.transform.parent = transform;
		int _bestDepthMeter = m_bestDepthIndicator.GetComponent<BestDepthIndicator>().GetBestDepthMeter();
		m_bestDepthIndicator.transform.localPosition = new Vector3(Singleton<LevelControlManager>.Instance.BoundaryRight, GetPosByMeter(_bestDepthMeter), 0);
	}
	
	private float m_maxLevelHeight = 0;
	
	/// <summary>
	/// The y position of depth 0 m.
	/// </summary>
	public static float m_startPosY = -15;
	
	// spawn areas, named by index, as the zone managers read them
	public static string[] m_spawnAreaColliderName = new string[0];
	public const int START_SPAWN_AREA_COLLIDER = 4;	// entering area 0 spawns the init zones 0-3
	public const int INIT_SPAWN_AREA_OFFSET = START_SPAWN_AREA_COLLIDER;
	public const int INIT_SPAWN_AREA_FISH_NUM = 0;
	public const int FISH_RECORD_OFFSET_AMOUNT = 2;	// an area's fish record is cleared two areas later
	public const int RECORD_TO_REMOVED_FISH_NUM = 0;
	public const int RECORD_CLEAR_FISH_NUM = 1;
	
    public PoolingManager Pooling
    {
        get { return m_poolingManager; }
    }
	
	public ComboSystem Combo
	{
		get{return m_comboSystem;}
	}
	
	public static float CAMERA_ASPECT_SCALE_UNIT = 20;
	/// <summary>
	/// This is computed once at type initialisation, when 20 / 20 = 1, so one meter is one world
	/// unit.
	/// </summary>
	public static float PIXEL_PER_METER = 20/CAMERA_ASPECT_SCALE_UNIT;
	
	public static float GET_PIXEL_BY_METER(float m)
	{
		return m * PIXEL_PER_METER;
	}
	
	private void CreateBottomBackground()
	{
		m_bottomSprite = Instantiate(m_bottom) as GameObject;
		m_bottomSprite.transform.parent = transform;
		// The background sits at the level's deepest y, because the offset below is zero.
		m_bottomSprite.transform.localPosition = new Vector3(0, GetMaxLevelHeight() - GetBottomOffsetBackground, 0);
	}
	
	public float GetBottomBackgroundHeightY
	{
		get{return 10;}
	}
	
	float GetBottomOffsetBackground
	{
		get{return GetBottomBackgroundHeightY * 0;}
	}
	
	public float GetBottomExtendGapForBackground
	{
		// 10 × 0.3 + 0 = 3.
		get{return GetBottomBackgroundHeightY * .3f + GetBottomOffsetBackground;}
	}
    
	
    //
    // create space when screen below half height
    //
    
    private float firstSectionMeter = 25;
    private float m_meterByArea = 50;
    
    private int m_areaLength;
    
    public int m_totalMeter = 0; // meter from start pos to goal pos
    
    private void CreateSpawnArea(int index)
    {
        // adjust width & height
        
        GameObject _spawnArea = Instantiate(m_spawningArea) as GameObject;
        _spawnArea.name = m_spawnAreaColliderName[index];
        // Each area is three screen widths wide and as tall as its meter section.
        _spawnArea.GetComponent<BoxCollider>().size = new Vector3(m_gameBoundaryWidth * 3, GET_PIXEL_BY_METER(GetLevelMeterSection(index)), _spawnArea.transform.localScale.z);
        
        SpawnAreaCollider _sac = _spawnArea.GetComponent<SpawnAreaCollider>();
        _sac.m_OnTriggerEnterCameraCollider += OnColliderEnter;
        _sac.m_OnTriggerExitCameraCollider += OnColliderExit;
        _sac.m_OnPlayerEnter += OnPlayerEnterSpawn;
        // The index is read back in the handlers below to identify which area fired.
        _sac.index = index;
        
        // set current position
        float _posY = GetLevelHeightByIndex(index);
        // x comes from the prefab instance and z from this manager; y is the area's centre.
        _spawnArea.transform.position = new Vector3(_spawnArea.transform.position.x, _posY, transform.position.z);
        _spawnArea.transform.parent = this.transform;
        
        m_spawningList.Add(_spawnArea);
    }
	
	// design to pooling team
    public System.Action<Collider, int> m_onPlayerEnterSpawnArea;
    /// <summary>
    /// The collider passed in is the spawn area's own collider, since its SpawnAreaCollider
    /// supplies the index.
    /// </summary>
    private void OnColliderEnter(Collider collider)
    {
        SpawnAreaCollider _sac = collider.gameObject.GetComponent<SpawnAreaCollider>();
		int _index = _sac.index;
		if(m_onPlayerEnterSpawnArea != null)
            m_onPlayerEnterSpawnArea(collider, _index);
    }
	
    // design to pooling team
    public System.Action<Collider, int> m_onPlayerExitSpawnArea;
    private void OnColliderExit(Collider collider)
    {
        SpawnAreaCollider _sac = collider.gameObject.GetComponent<SpawnAreaCollider>();
		int _index = _sac.index;
		if(m_onPlayerExitSpawnArea != null)
            m_onPlayerExitSpawnArea(collider, _index);
    }
    
    private void OnPlayerEnterSpawn(Collider collider)
    {
        SpawnAreaCollider _sac = collider.gameObject.GetComponent<SpawnAreaCollider>();
		int _index = _sac.index;
        
		// The next area is created only from the newest area that is not the last. With 5 areas,
		// entering area 4 creates nothing, and re-entering older areas does nothing.
		if(_index >= m_spawningList.Count - 1 && _index < m_areaLength - 1)	// last phase N-1 (index start out from 0)
			CreateSpawnArea(_index + 1);
		
		// Darkening starts after area 5: index 10 gives 0.2, and the value caps at 0.92 from index
		// 28 on.
		var _phaseProgress = Mathf.Clamp((_index - 5) * .04f, 0, .92f); 
		Singleton<BackgroundColorControl>.Instance.SetDarkGradient(_phaseProgress, 1);
    }
	
    /// <summary>
    /// Area 0 covers 25 m, middle areas 50 m, and the last area the remainder. With 200 m and 5
    /// areas, area 3's bottom is y -190, which is 175 m, so area 4 covers 25 m.
    /// </summary>
    public float GetLevelMeterSection(int index)
    {
        float _height = m_meterByArea;
		if(index == 0)
			_height = firstSectionMeter;
		else if(index == m_areaLength - 1) // last index of section
			_height = m_totalMeter - GetCurrentMeterByPos(GetTotalLevelHeightByIndex(index - 1));
		
        return _height;
    }
    
    public float GetLevelHeightByIndex(int index)
    {
        // Gives the area's centre: its own half-height plus both halves of every earlier area. For
        // index 1 that is -15 - 25 - 25 = -65, in an area spanning -40 to -90.
        float _positionY = m_startPosY - GET_PIXEL_BY_METER(GetLevelMeterSection(index))/2;
        
        for (int i = 0; i < index; i++)
        {
            _positionY -= GET_PIXEL_BY_METER(GetLevelMeterSection(i))/2;
            if (i + 1 < m_areaLength)
                _positionY -= GET_PIXEL_BY_METER(GetLevelMeterSection(i))/2;
        }
        return _positionY;
    }
    
    public float GetMaxLevelHeight()
    {
        // The result is cached on the first call, so it must not be called before Start sets
        // m_areaLength; otherwise it caches -15. With the 200 m example it is -215.
        if(m_maxLevelHeight == 0)
        {
            float _maxHeight = m_startPosY;
            for (int i = 0; i < m_areaLength; i++)
				_maxHeight -= GET_PIXEL_BY_METER(GetLevelMeterSection(i));
            m_maxLevelHeight = _maxHeight;
        }
        return m_maxLevelHeight;
    }
    
    public float GetTotalLevelHeightByIndex(int index)
    {
        float _height = m_startPosY;
        
        // Includes the area at index, so the result is that area's bottom edge.
        for(int i = 0; i <= index; i++)
            _height -= GET_PIXEL_BY_METER(GetLevelMeterSection(i));
        
        return _height;
    }
    
	#region burstAllowLimitLine
	public float GetMeterLimitByBurstEquipped()
	{
		// Both values are negative y positions, so Max picks the shallower one and the limit never
		// goes below the level bottom.
		return Mathf.Max(GetPosByMeter(m_burstAllowLimit), GetMaxLevelHeight());
	}
	
	public float MineTailLevelLimit
	{
		set
		{
			m_burstAllowLimit = value;
            m_burstAllowLimitLine.SetActive(true);
            // A zero limit means no limit: the line is hidden and the limit becomes the full level
            // depth.
            if (value == 0)
            {
                m_burstAllowLimitLine.SetActive(false);
                m_burstAllowLimit = GetCurrentMeterByPos(GetMaxLevelHeight());
            }

            m_burstAllowLimitLine.transform.position = new Vector3(m_burstAllowLimitLine.transform.position.x, GetPosByMeter(m_burstAllowLimit), m_burstAllowLimitLine.transform.position.z);
		}
	}
	#endregion
	
	public float GetCurrentMeterByPos(float yPos)
	{
		// Turns y into whole meters of depth, truncated, and returns 0 at or above the start. For
		// example, y -65.7 gives 50.
		return (int) Mathf.Abs(Mathf.Min(0, (yPos - m_startPosY) / PIXEL_PER_METER));
	}
	
	public float GetPosByMeter(float meter)
	{
		// The inverse, without truncation: 50 m gives y -65.
		return m_startPosY - meter * PIXEL_PER_METER;
	}
    
	public float GetTotalMeter()
	{
		return GetCurrentMeterByPos(GetMaxLevelHeight());
	}
    
	public float BoundaryLeft
	{
		get {return m_gameBoundaryLeft;}
	}
	
	public float BoundaryRight
	{
		get {return m_gameBoundaryRight;}
	}
}
