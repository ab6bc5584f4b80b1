/*
 * Holds one run's tallies: exp, gold, score, depth, kills, per-fish kill counts and non-normal
 * fish kept for missions. At game end it pushes them into the persistent save data. Init resets
 * most counters and recreates the kill dictionary, but it leaves the mission list and the two best
 * flags unchanged. CopyCurrentDataToSaveGameData reads everything through
 * GameDataManager.DataCurrentGame rather than this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameDataCurrentGame
{
	private int	m_playerExpCurrentGame;
	private List<FishData>	m_fishListMissionDataCurrentGame;
	private Dictionary<string, int>	m_fishListDataCurrentGame;
	private int	m_gameScoreCurrentGame;
	private int m_goldEarnCurrentGame;
	private int m_depthMeterReachCurrentGame;
	private int	m_totalFishKillCurrentGame;
	private bool	m_bestDepthAchieved;
	private bool	m_bestScoreAchieved;
	
	public int PlayerExpCurrentGame{ get; set; }
	
	public List<FishData> FishListMissionDataCurrentGame
	{
		get
		{
			// Created on first read, so callers never get null back from this getter.
			if( m_fishListMissionDataCurrentGame == null )
				m_fishListMissionDataCurrentGame = new List<FishData>();
			return m_fishListMissionDataCurrentGame;
		}
		set
		{
			m_fishListMissionDataCurrentGame = value;
		}
	}
	public Dictionary<string, int> FishListDataCurrentGame
	{
		get{
			return m_fishListDataCurrentGame;
		}
		set
		{
			m_fishListDataCurrentGame = value;
		}
	}
	public int GameScoreCurrentGame
	{
		get{
			return m_gameScoreCurrentGame;
		}
		set{
			m_gameScoreCurrentGame = value;
		}
	}
	public int GoldEarnCurrentGame
	{
		get{
			return m_goldEarnCurrentGame;
		}
		set{
			m_goldEarnCurrentGame = value;
		}
	}
	public int DepthMeterReachCurrentGame
	{
		get{
			return m_depthMeterReachCurrentGame;
		}
		set{
			m_depthMeterReachCurrentGame = value;
		}
	}
	public int TotalFishKillCurrentGame
	{
		get{
			return m_totalFishKillCurrentGame;
		}
		set{
			m_totalFishKillCurrentGame = value;
		}
	}
	
	public bool BestDepthAchieved
	{
		get{
			return m_bestDepthAchieved;
		}
	}
	
	public bool BestScoreAchieved
	{
		get{
			return m_bestScoreAchieved;
		}
	}
	
	public void Init()
	{
		PlayerExpCurrentGame = 0;
		FishListDataCurrentGame = new Dictionary<string, int>();
		GameScoreCurrentGame = 0;
		GoldEarnCurrentGame = 0;
		DepthMeterReachCurrentGame = 0;
		TotalFishKillCurrentGame = 0;
	}
	
	public void AddPlayerExpCurrentGame( int exp ){
		PlayerExpCurrentGame += exp;
	}
	
	public void AddGoldCurrentGame( int gold ){
		GoldEarnCurrentGame += gold;
				
		// Clamped at zero. Example: 50 gold plus -80 gives 0, not -30.
		if( GoldEarnCurrentGame < 0 )
		{
			GoldEarnCurrentGame = 0;
		}
	}
	
	public void AddGameScoreCurrentGame( int score ){
		GameScoreCurrentGame += score;
		
		if( GameScoreCurrentGame < 0 )
		{
			GameScoreCurrentGame = 0;
		}
		
		// Every score change also refreshes the in-game score text.
		Singleton<InGameControl>.Instance.SetGameScoreText( GameScoreCurrentGame );
	}
	
	public void AddFishKillCurrentGame( int num ){
		TotalFishKillCurrentGame += num;
	}
	
	public void AddFishListDataCurrentGame( string id, int num ){
		//set it again, just in case it was cleared
		if( FishListDataCurrentGame == null )
		{
			FishListDataCurrentGame = new Dictionary<string, int>();
		}
			
		// Repeated ids accumulate. Example: adding "a" with 1 twice stores 2.
		if( FishListDataCurrentGame.ContainsKey(id) ){
			int value = FishListDataCurrentGame[ id ];
			value += num;
			FishListDataCurrentGame[ id ] = value;
		
		
		}
		else
			FishListDataCurrentGame.Add(id, num);
	}
	
	public void AddFishListMissionDataCurrentGame( FishData fish )
	{
		// Only fish with rarity other than NORMAL are kept for mission checks.
		if( fish.type != GlobalDefination.FishRarity.NORMAL )
			FishListMissionDataCurrentGame.Add( fish );
	}
	
	public void CopyCurrentDataToSaveGameData( GlobalDefination.GameMap _curMap, GlobalDefination.PowerType _weapon )
	{
		Dictionary<string, int> fishListDataCurrentgame = GameDataManager.DataCurrentGame.FishListDataCurrentGame;
		if( fishListDataCurrentgame != null )
		{
			for( int i = 0; i < fishListDataCurrentgame.Count; i++ )
			{
				// Walks the keys by index with ElementAt and sends each fish's kill count to the
				// per-map save data.
				string key = fishListDataCurrentgame.Keys.ElementAt( i );
				GameDataManager.AddFishKillData( _curMap, key, fishListDataCurrentgame[key] );
			}
		}
		
		PlayerLevelSystem.AddExp(  GameDataManager.DataCurrentGame.PlayerExpCurrentGame );
		
		int gameCount = GameDataManager.addPlayCount( _curMap );
		// Ads show on every ADS_COUNT-th game. Example: with 5, that is games 5, 10 and so on.
		GameSystem.Instance.m_showAds = (gameCount % GlobalDefination.ADS_COUNT == 0);
		
		// Send Game Count Achievement
		AchievementSystem.Instance.AddAchievement( AchievementType.GAME_COUNT, 1, gameCount );		
		
		ulong distanceReferenceAchievementValue = 0;
		int depth = GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame;
		// Depth is capped at the level's total meters before it is reported or saved.
		if( depth > LevelControlManager.Instance.m_totalMeter )
		{
			GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame = depth = LevelControlManager.Instance.m_totalMeter;
		}
		
		// Groups depth into 100 m bands for analytics. Example: 345 gives segment 3, reported as
		// "300m - 400m".
		int segment = depth / 100;
		GAAgent.Instance.sendEvent("EndGame", "Depth", string.Format("{0}m - {1}m", segment * 100, (segment + 1) * 100), 1L);
		
		// A true result marks a new best depth, and the out value supplies the reference for the
		// dive achievement.
		if(GameDataManager.addDepthToMap( _curMap, depth, out distanceReferenceAchievementValue ))
		{
			m_bestDepthAchieved = true;	
		}
		
		// submit the score here.
		GameAgent.Instance.submitScore( GlobalDefination.GLOBAL_LEADERBOARD_DEPTH, depth );
		
		// Send Depth Achievement
		AchievementSystem.Instance.AddAchievement( AchievementType.DIVE_DISTANCE, depth, (int)distanceReferenceAchievementValue );
		
		// add score
		int score = GameDataManager.DataCurrentGame.GameScoreCurrentGame;
		// A true result marks a new best score for this map and weapon.
		if( GameDataManager.addScoreToMap( _curMap, score, _weapon ) )
		{
			m_bestScoreAchieved = true;	
		}
		
		// Remembers the map and weapon used in this game as the last ones played.
		GameDataManager.LastSaveRecord.LastGameMapPlayed = _curMap;
		GameDataManager.LastSaveRecord.LastPowerTypePlayed = _weapon;
	}
	
	public void SaveGameMapUnlockedToSaveData( GlobalDefination.GameMap[] _maps )
	{
		for( int i = 0; i < _maps.Length; i++ )
		{
			// Only LOCKED maps become NEW, so maps that are already unlocked keep their level.
			if( GameDataManager.getMapLevel( _maps[i] ) == GlobalDefination.GameMapLevel.LOCKED )
			{
				GameDataManager.setGameMapLevel( _maps[i], GlobalDefination.GameMapLevel.NEW );
			}
		}
	}
}
