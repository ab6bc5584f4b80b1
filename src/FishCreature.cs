/*
 * Drives a fish that swims horizontally between the level boundaries and pays out rewards when
 * killed. Awake measures the sprite, sorts it into a size class and derives speed. It then
 * attaches a trigger relay and a FishCollider to the main collider, and finally runs init, which
 * sets layers, rolls the coin value, builds the hidden gold indicator and loads rarity data. Each
 * physics step skips fish far from the player, flips m_dir when the chosen boundary test fires,
 * and moves along local -x. Dead and ElectricDead both pass through OnDead, then credit kills,
 * gold, exp and combo and hand the object back to the pool.
 */
using UnityEngine;
using System.Collections;
using System;

public class FishCreature : Creature
{
	/// <summary>
	/// 1 means facing and swimming toward world -x (LEFT) and -1 toward +x; SetHeadDirection keeps
	/// the sprite's y rotation in step with it.
	/// </summary>
	protected int      m_dir = 1;
	// Fish Field
	protected float			m_speed;
	protected int			m_value;
	public int			m_exp = 0;
	public int			m_point = 0;
	public RangeFloatClass m_range;
	protected int   		m_size = 0;
	protected int 			m_normalValue = GlobalDefination.NORMAL_FISH_VALUE;
	
	private FishData 		m_myInfo;
	
	protected float 		m_spriteWidth = 0;
	protected Transform 	m_myTransform;
	protected tk2dSprite	m_mySprite;
	protected bool				m_isOutOfPlayerArea = false;
	
	protected delegate bool onActionFunc();

	/// <summary>
	/// Boundary test run each physics step; Awake sets the normal test and the rarity lookup may
	/// swap in the boss test.
	/// </summary>
	protected onActionFunc m_checkChangeDirection;
	
	public int FaceDirection
	{
		get{
			return m_dir;
		}
	}
	
	Vector3 				_dir;
	protected string		m_myKeyId;
	/// <summary>
	/// Invoked after each flip with the new swim direction; may be null.
	/// </summary>
	public Action<GlobalDefination.FishSwimDirection> m_onChangeDirection;
	
	// Use this for initialization
	void Awake () 
	{
		useGUILayout = false;
		// The sprite name is the key for both the fish data lookup and the per-fish kill counts.
		m_myKeyId = GetComponent<tk2dBaseSprite>().CurrentSprite.name;
		m_myTransform = transform;
		m_mySprite = GetComponent<tk2dSprite>();
		m_spriteWidth = Mathf.Abs( Util.Gettk2dSpriteSize( gameObject ).x );
		// Must run before init, because the coin roll and the gold indicator size both read
		// m_size.
		GetFishSize();
		m_speed = m_range.getValue / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;

		// Added before init, which writes its Identity.
		m_identityObj = gameObject.AddComponent<GameObjectIdentity>();
		
		CreateColliderDelegate();
		// Set before init so that ReadFishRarityFromTextAsset can override it for SPECIAL fish.
		m_checkChangeDirection = checkChangeDirection;
		init();
	}
	
	protected virtual void init()
	{
		m_identityObj.Identity = ObjectIdentity.FISH;
		GameObject collider = MainSpriteCollider().gameObject;
		int creatureLayer = LayerManager.Instance.CreatureLayer;
		gameObject.layer = creatureLayer;
		collider.layer = creatureLayer;
		
		InitFishCoinBySize();
		createGoldIndicator();
		
		ReadFishRarityFromTextAsset();
	}
	
	protected void CreateColliderDelegate()
	{
		ColliderDetectionDelegate myTriggerHandle = MainSpriteCollider().gameObject.AddComponent<ColliderDetectionDelegate>();
		myTriggerHandle.m_onTriggerEnter += OnTriggerEnter;
		myTriggerHandle.m_onTriggerExit += OnTriggerExit;
		
		MainSpriteCollider().gameObject.AddComponent<FishCollider>();
	}
	
	private void ReadFishRarityFromTextAsset()
	{		
		// Data is looked up per current map, so the same sprite can carry different data on
		// another map.
		m_myInfo = FishManager.Instance.getFishDataFrom( GameSystem.Instance.GetCurrentFishMap(), m_myKeyId );
		if (m_myInfo.type == GlobalDefination.FishRarity.SPECIAL) {
			m_checkChangeDirection = checkChangeDirectionBoss;
		}
	}
	
	protected virtual void Start()
	{
		// Even odds of facing either way at spawn.
		if ( UnityEngine.Random.Range(0f, 1f) < 0.5f) m_dir = -1;
		SetHeadDirection( m_dir );
	}
	
	protected virtual void FixedUpdate()
	{
		if( GameSystem.IsPaused )
		{
			return;
		}
		
		// if out of player's view, just stop moving...
		if(Vector3.Distance(PlayerControlSystem.Instance.m_transform.position, m_myTransform.position) > ScreenManager.Instance.Height) 
		{
			// Fish farther than one screen height from the player freeze: no turning and no
			// movement until they are back in range.
			m_isOutOfPlayerArea = true;
			return;
		}
		else
		{
			m_isOutOfPlayerArea = false;
		}
		
		// check change direction
		if( m_checkChangeDirection() )
		{
			m_dir *= -1;
			SetHeadDirection( m_dir );
			if( m_onChangeDirection != null )
			{
				// m_dir 1 maps to LEFT, the same mapping GetSwimDirection uses.
				if( m_dir > 0 )
				{					
					m_onChangeDirection( GlobalDefination.FishSwimDirection.LEFT );
				}
				else
				{
					m_onChangeDirection( GlobalDefination.FishSwimDirection.RIGHT );
				}
			}
		}
				
		// update position
		_dir = Vector3.zero;
		_dir.x = -1;
		// Always local -x: the sprite is on this object, so the 180° y rotation for m_dir -1 turns
		// this into world +x. Example: speed 2 with a fixed step of 0.02 moves 0.04 units per
		// step.
		_dir *= Time.fixedDeltaTime;
		
		m_myTransform.Translate( _dir * m_speed );
	}
	
	private bool checkChangeDirectionBoss() 
	{
		// Turns as soon as the sprite's edge (half width) reaches a boundary, but only when
		// heading toward it; m_dir < 0 moves right, so only the right boundary applies then.
		return (m_myTransform.position.x + m_spriteWidth/2 >= LevelControlManager.Instance.BoundaryRight) && m_dir < 0 
			|| (m_myTransform.position.x - m_spriteWidth/2 <= LevelControlManager.Instance.BoundaryLeft)  && m_dir > 0;
	}
	
	private bool checkChangeDirection() 
	{
		// Turns only once the fish is a full sprite width past the boundary. Example:
		// BoundaryRight 10 and width 2 with m_dir -1 flips once x >= 12.
		return (m_myTransform.position.x - m_spriteWidth >= LevelControlManager.Instance.BoundaryRight) && m_dir < 0 
			|| (m_myTransform.position.x + m_spriteWidth <= LevelControlManager.Instance.BoundaryLeft)  && m_dir > 0;
	}
	
	public GlobalDefination.FishSwimDirection GetSwimDirection
	{
		get{
			if( m_dir > 0 )
				return GlobalDefination.FishSwimDirection.LEFT;
			else
				return GlobalDefination.FishSwimDirection.RIGHT;
		}
	}
	
	public bool IsFishWithinBoundary()
	{
		// True when the fish lies within the boundaries widened by one sprite width on each side.
		if( m_myTransform.position.x - m_spriteWidth <= LevelControlManager.Instance.BoundaryRight )
		{
			if( m_myTransform.position.x + m_spriteWidth >= LevelControlManager.Instance.BoundaryLeft )
			{
				return true;
			}
		}
		return false;
	}
	
	public void SetHeadDirection( int dir )
	{
		m_dir = dir;
		Vector3 newRot = m_mySprite.gameObject.transform.localEulerAngles;
		// Sets y rotation to 0 for 1 and to 180 for any other value; this mirrors the sprite and
		// also the local axis that FixedUpdate translates along.
		newRot.y = m_dir == 1 ? 0.0f : 180.0f;
		m_mySprite.gameObject.transform.localEulerAngles = newRot;
		
		updateDirectionOfIndicator();
	}
	
	protected void updateDirectionOfIndicator()
	{
		// The z sign follows the 180° y flip, so the indicator keeps the same world depth relative
		// to the fish.
		if( m_goldfishCoinIndicatorEffect != null ) 
		{
			if( m_dir == 1 ) 
			{
				m_goldfishCoinIndicatorEffect.transform.localPosition = new Vector3( 0, 0, -0.1f );
			} 
			else 
			{
				m_goldfishCoinIndicatorEffect.transform.localPosition = new Vector3( 0, 0, 0.1f );		
			}	
		}
	}
	
	// Called from ColliderDetectionDelegate
	protected virtual void OnTriggerEnter( Collider collider )
	{
		GameObjectIdentity gameObjectIdentity = collider.GetComponent<GameObjectIdentity>();
		// Only a collider tagged PLAYER reports a collision; anything else is ignored.
		if (gameObjectIdentity && gameObjectIdentity.Identity == ObjectIdentity.PLAYER) {
		
			PlayerControlSystem.Instance.OnCreatureCollide( this );
		}
	}
	
	// Called from ColliderDetectionDelegate
	protected virtual void OnTriggerExit( Collider collider )
	{
	}
	
	protected virtual void TriggerEnter( Collider collider )
	{
	}
	
	public virtual bool Dead()
	{
		// OnDead decides whether this kill counts; on false nothing is credited and the fish stays
		// alive.
		if( !OnDead( MainSpriteCollider() ) ) {
			return false;
		}
		
		m_mainCollider.enabled = false;

		GameDataManager.DataCurrentGame.AddFishKillCurrentGame(1);
		// The gold flag selects the coin variant of the death effect, and m_size scales it.
		Singleton<EffectSystem>.Instance.CreateFishDie( gameObject.transform.position, ( IsGoldFishContainCoin ) ? true : false, m_size );
		
		if (IsGoldFishContainCoin) {
			GameDataManager.DataCurrentGame.AddGoldCurrentGame( m_value );
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect( Audio.SFX_GOLD_FISH_COLLECT );
		} else if (m_dieSFX != Audio.SFX_NONE) {
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect( m_dieSFX );
		}
		
		GameDataManager.DataCurrentGame.AddPlayerExpCurrentGame( m_exp );
		
		// The object goes back to the pool instead of being destroyed, so a reused fish starts
		// again from this state.
		LevelControlManager.Instance.Pooling.ReleaseElement( gameObject, false );
		
		LevelControlManager.Instance.Combo.AddCombo( m_point );
		InGameControl.Instance.SetFishKillText( GameDataManager.DataCurrentGame.TotalFishKillCurrentGame );
		
		AddFishDataToCurrentGame(); 
		
		return true;
	}
	
	public bool ElectricDead()
	{
		if( !OnDead( MainSpriteCollider() ) ) {
			return false;
		}
				
		// StartCoroutine runs the coroutine synchronously up to its first yield, so kills, exp,
		// combo and gold are credited before the collider is disabled.
		StartCoroutine( startEletricDie() );
		m_mainCollider.enabled = false;
		
		return true;
	}
	
	/// <summary>
	/// Credits the kill at once, then shows the electric effect for 0.3 s before the normal death
	/// effect, the sound and the release to the pool.
	/// </summary>
	protected virtual IEnumerator startEletricDie()
	{
		GameDataManager.DataCurrentGame.AddFishKillCurrentGame(1);
		GameDataManager.DataCurrentGame.AddPlayerExpCurrentGame( m_exp );
		LevelControlManager.Instance.Combo.AddCombo( m_point );
		InGameControl.Instance.SetFishKillText( GameDataManager.DataCurrentGame.TotalFishKillCurrentGame );
		
		AddFishDataToCurrentGame();
		
		if (IsGoldFishContainCoin) {
			GameDataManager.DataCurrentGame.AddGoldCurrentGame( m_value );	
		}
		
		Singleton<EffectSystem>.Instance.CreateFishEletricEffect( gameObject.transform.position, getGoldFishEffectBySize() );
		yield return new WaitForSeconds( 0.3f );
		
		Singleton<EffectSystem>.Instance.CreateFishDie( gameObject.transform.position, ( IsGoldFishContainCoin ) ? true : false, m_size );
		if (IsGoldFishContainCoin) {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect( Audio.SFX_GOLD_FISH_COLLECT );
		} else {
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect( m_dieSFX );
		}

		LevelControlManager.Instance.Pooling.ReleaseElement( gameObject, false );
	}
	
	/// <summary>
	/// Counts the kill under the sprite key, and hands the fish data to the mission list, which
	/// keeps only non-NORMAL fish.
	/// </summary>
	protected virtual void AddFishDataToCurrentGame() {
		GameDataManager.DataCurrentGame.AddFishListDataCurrentGame(m_myKeyId, 1);
		GameDataManager.DataCurrentGame.AddFishListMissionDataCurrentGame( m_myInfo );
	}
	
	protected void createGoldIndicator()
	{
		// Parented to the fish and created hidden; updateDirectionOfIndicator later adjusts its z.
		m_goldfishCoinIndicatorEffect = Instantiate( PrefabManager.Instance.m_goldFishIndicator, Vector3.zero, Quaternion.identity ) as GameObject;
		m_goldfishCoinIndicatorEffect.transform.parent = transform;
		m_goldfishCoinIndicatorEffect.GetComponent<GoldFishIndicator>().setSpriteSize( getGoldFishEffectBySize() );
		m_goldfishCoinIndicatorEffect.transform.localPosition = new Vector3( 0, 0, -0.1f );
		m_goldfishCoinIndicatorEffect.SetActive( false );
	}
	
	protected void InitFishCoinBySize()
	{
		// Random.Range with ints excludes the maximum, so size 0 gives 100–199, size 1 gives
		// 201–349, size 2 gives 351–499 and any larger size gives 1000.
		if( m_size == 0 ) 	m_value = UnityEngine.Random.Range( 100, 200 );
		else if( m_size == 1 ) 	m_value = UnityEngine.Random.Range( 201, 350 );
		else if( m_size == 2 ) 	m_value = UnityEngine.Random.Range( 351, 500 );
		else 					m_value = 1000;
	}
	
	protected float getGoldFishEffectBySize() 
	{
		if( m_size == 0 ) 	return 3.8f;
		else if( m_size == 1 )	return 4.8f;
		else if( m_size == 2 ) return 6.0f;
		else 					return 8.0f;
	}
	
	protected void GetFishSize()
	{
		// The untrimmed width is truncated to an int, so a width of 3.7 becomes 3.
		int width = Mathf.Abs( (int)GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x );
				
		int multiFactor = 32;
		// The integer thresholds work out to 2, 4 and 6 units. Example: a width of 3 gives size 1,
		// and 7 gives size 3.
		if( width <= 64/multiFactor ) 		m_size = 0;
		else if( width <= 128/multiFactor )	m_size = 1;
		else if( width <= 192/multiFactor )	m_size = 2;
		else 								m_size = 3;
	}
}
