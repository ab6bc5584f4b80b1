/*
 * Shows the player's level as text and sprite digits, with an experience bar clipped to a
 * fraction. AddExp draws the bar at the starting experience, then stores the new total in xp.
 * LevelUp sets a target of xp over the level requirement. When xp covers the requirement, it
 * subtracts it, raises level, fires callbacks, queues a rank-up popup and sets the target to 2.
 * Update grows the drawn fraction toward the target. On reaching 1 it shows the new level, empties
 * the bar and calls LevelUp again, so several levels can roll over in turn.
 */
using UnityEngine;
using System;

public class PlayerLevelToolkit : MonoBehaviour {

	public ComboSpriteNumber m_playerLevelSpriteText;
	
	public tk2dTextMesh m_playerLevelText;
	public tk2dClippedSprite m_expBarClipSprite;
	
	/// <summary>
	/// The fraction currently drawn; Update moves it toward m_clipPercent.
	/// </summary>
	float m_expBarValue = 0;
	/// <summary>
	/// The target fraction. LevelUp sets it to 2 to push the bar past full.
	/// </summary>
	float m_clipPercent = 0;
	
	/// <summary>
	/// level and xp are working copies set by AddExp. xp holds experience not yet applied to a
	/// level.
	/// </summary>
	int level;
	int xp;

	public  Action m_onLevelUp;
	public Action<int> m_onLevelUpParams;
	

	public bool m_updateOnStart = true;

	void Start ()
	{
		if(m_updateOnStart){
			m_expBarValue = 0;
			m_clipPercent = 0;
			UpdateText(GameDataManager.PlayerLevel);
			
			if(m_expBarClipSprite != null)
				UpdateExpBar(true);
		}
	}
	
	public void UpdateText (int level)
	{
		string _levelText = level.ToString();
		m_playerLevelText.text = _levelText;
		// maxChars matches the digit count so every digit fits.
		m_playerLevelText.maxChars = _levelText.Length;
		m_playerLevelText.Commit();
		
		SetSpriteText(level);
	}

	public void showMapsUnlock(GlobalDefination.GameMap[] maps){
		for(int i=0;i<maps.Length;i++){
			// Each map queues its own popup, which shows the map given to it.
			UnlockZone _zone = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_ZONE, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockZone;
			_zone.SetUnlockZone(maps[i]);	
		}
	}
	
	public void showWeaponsUnlock(GlobalDefination.PowerType[] weapons){
		for(int i=0;i<weapons.Length;i++){
			UnlockWeapon _weapon = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_WEAPON, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockWeapon; 
			_weapon.SetUnlockWeapon(weapons[i]);	
		}
	}

	public void showUtilitiesUnlock(GlobalDefination.ShopUtility[] utilities){
		for(int i=0;i<utilities.Length;i++){
			// Utilities reuse the weapon popup, filled through SetUnlockUtility.
			UnlockWeapon _weapon = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_WEAPON, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockWeapon; 
			_weapon.SetUnlockUtility(utilities[i]);	
		}
	}
	
	public void SetSpriteText (int level)
	{
		if(m_playerLevelSpriteText != null){
			m_playerLevelSpriteText.PlayNumber(level, false);	
		}
	}
	
	public void AddExp (int exp, int playerLevel, int playerExp)
	{
		AddExpForBarOnly (exp, playerLevel, playerExp);
	}
	
	void AddExpForBarOnly (int exp, int playerLevel, int playerExp)
	{
		
		level = playerLevel;
		// The bar is drawn at the old experience before xp becomes the total, so the gain animates
		// from there.
		UpdateExpBar(true, playerExp, playerLevel);
		
		UpdateText(level);
		xp = playerExp + exp;
		LevelUp();
	}
	
	
	public void UpdateExpBar (bool direct)
	{
		int _exp = (int)GameDataManager.PlayerLevelExperience;
		int _expNeed = PlayerLevelSystem.GetExpRequiredByLevel(GameDataManager.PlayerLevel);
		
		// Uses the saved experience and level, with no wrapping, unlike the overload below.
		float _p = (float)_exp / (float)_expNeed;
		
		m_clipPercent = _p;
		
		if(direct){
			
			m_expBarValue = m_clipPercent;
			m_expBarClipSprite.ClipRect = new Rect(0,0, m_clipPercent,1);
		}
		else{
			// Only the sprite is blanked. m_expBarValue is kept, and Update redraws from it next
			// frame.
			m_expBarClipSprite.ClipRect = new Rect(0, 0, 0,1);
		}
	}
	
	public void UpdateExpBar (bool direct, int playerExp, int playerLevel)
	{
		int _exp = playerExp;
		level = playerLevel;
		UpdateText(level);
		int _expNeed = PlayerLevelSystem.GetExpRequiredByLevel(playerLevel);
		
		float _p = (float)_exp / (float)_expNeed;
		
		// The modulo keeps the part-bar: 250 against a need of 100 gives 2.5, drawn as 0.5.
		m_clipPercent = _p % 1f;
		
		if(direct){
			
			m_expBarValue = m_clipPercent;
			m_expBarClipSprite.ClipRect = new Rect(0,0, m_clipPercent,1);
		}
		else{
			m_expBarClipSprite.ClipRect = new Rect(0, 0, 0,1);
		}
	}
	
	void LevelUp ()
	{
		
		int expRequire = PlayerLevelSystem.GetExpRequiredByLevel(level);
		
		float _p = 0;
		//is levelup
		if(xp >= expRequire){
			_p=2;
			
			xp-=expRequire;
			level++;
			//unlock
			OnLevelUpUnlock();
			
		}
		else{
			_p = (float)xp/(float)expRequire;
		}
		
		m_clipPercent = _p;
	}

	void OnLevelUpUnlock ()
	{
		
		if(m_onLevelUp != null){
			m_onLevelUp();
		}
		
		if(m_onLevelUpParams != null){
			m_onLevelUpParams(level);
		}
		//rankup popup
	    Component _popup = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.RANK_UP, GlobalDefination.PopInsertType.QUEUE, UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER);
        UnlockRankUp _rankPopup = _popup.GetComponent<UnlockRankUp>();
        _rankPopup.SetRankNumber(level);
		
		// The shield boost is checked against the new level.
		GameSystem.Instance.CheckBoostUnlock(GlobalDefination.BoostType.SHIELD, level);
	}
	

	
	void Update ()
	{
		
		// Any exception here, such as a missing text mesh, is logged and the frame goes on.
		try{
			float _spd = 1 * Time.deltaTime;
			// Moves one full bar per second and stops short of the target rather than passing it.
			if(m_expBarValue+_spd < m_clipPercent){
				m_expBarValue+=_spd;
			}
			
			if(m_expBarValue >=1){
				UpdateText(level);
				m_expBarValue=0;
				LevelUp();
			}
			if(m_expBarClipSprite != null){
				m_expBarClipSprite.ClipRect = new Rect(0,0,m_expBarValue,1);
			}
		}
		catch{
			Debug.LogError("Exp bar clip sprite not found");
		}
	}
}
