/*
 * Holds the player's progress in static fields that the game system loads and saves. This covers
 * gold and gem banks, mission and quest counts, player level, mine and equipment levels, per-map
 * fish kills, map stats, tutorials and free-gold records. Init builds fresh default data, while
 * Reset only replaces DataCurrentGame, and the banks are filled separately by initGoldBank and
 * initGemBank. Each bank keeps a complemented copy offset by a random amount, which is checked
 * before saving or changing the bank and restores the bank on mismatch. Map lookups find entries
 * in m_gameMapDataList by MapId and fall back to defaults when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataManager
{

	private static GameDataCurrentGame m_gameDataCurrentGame;

	/// <summary>
	/// m_goldPair holds ~(m_goldEarnBank + m_randomOnTheDayGold) as of the last setGoldPair. The
	/// offset is drawn in initGoldBank from -200 to 199, since Random.Range excludes the int upper
	/// bound.
	/// </summary>
	private static int m_goldEarnBank;
	private static long m_goldPair;
	private static int m_randomOnTheDayGold;

	private static int m_gemEarnBank;
	private static long m_gemPair;
	private static int m_randomOnTheDayGem;

	private static int m_missionCompleteCount;
	private static int m_questCompleteCount;

	private static float m_playerLevelExperience;
	private static int m_playerLevel;

	private static List<MineData> m_mineDataList;

	private static GlobalDefination.PowerLevel m_engineLevel;
	private static GlobalDefination.PowerLevel m_burstTankLevel;
	private static GlobalDefination.PowerLevel m_flashLightLevel;

	private static Dictionary<string, int> m_fishListDataCoralBay;
	private static Dictionary<string, int> m_fishListDataHazard;
	private static Dictionary<string, int> m_fishListDataFrozen;
	private static Dictionary<string, int> m_fishListDataBluehole;
	private static Dictionary<GlobalDefination.GameMap, ulong> m_totalFishKilled;

	private static List<GameMapData> m_gameMapDataList;

	private static List<TutorialData> m_tutorialDataList;

	private static MissionSystem m_mission;
	private static PlayerLifeData m_playerLifeData;

	private static GlobalDefination.PremiumRewardDoubleCoin m_premiumDoubleCoin;

	private static LastSaveRecordData m_lastSaveRecord;

	private static FreeGoldData m_freeGoldData;

	public static GameDataCurrentGame DataCurrentGame{get;set;}



	public static void Reset ()
	{
		DataCurrentGame = new GameDataCurrentGame();
		DataCurrentGame.Init();
	}

	/// <summary>
	/// Rebuilds map, mine, fish, last-save and free-gold data with non-debug defaults and zeroes
	/// the mission and quest counts. It leaves the banks, player level, equipment levels and
	/// tutorial list untouched.
	/// </summary>
	public static void Init()
	{
		InitGameMapDataList(false);
		InitMineDataList(false);
		InitFishKillData();
		InitLastSaveRecordData();
		InitFreeGoldData();
		m_mission = new MissionSystem();
		m_missionCompleteCount = 0;
		m_questCompleteCount = 0;
	}

	/*
	 * 
	 * Coins, Points & Payments
	 * 
	 */

	//Gold Coin saving data
	public static void initGoldBank(int _money)//load by game system
	{
		// The pair must be set here because every later checkGoldPair compares against it.
		m_goldEarnBank = _money;
		m_randomOnTheDayGold = Random.Range(-200, 200);
		setGoldPair();
	}

	public static int getGoldBankSaveData()//save by game system
	{
		// The pair is checked first, so a mismatched bank is restored before its value is returned
		// for saving.
		checkGoldPair();
		return m_goldEarnBank;
	}

	private static void setGoldPair()
	{
		m_goldPair = ~(m_goldEarnBank + m_randomOnTheDayGold);
	}

	private static void checkGoldPair()
	{
		// Example: bank 100 with offset 50 gives pair ~150, which is -151. If the bank later reads
		// 999, ~(1049) is not -151, so the bank is rebuilt as ~(-151) - 50 = 150 - 50 = 100.
		if(~(m_goldEarnBank + m_randomOnTheDayGold) != m_goldPair)
		{
			Debug.LogWarning("Security Breach for Gold");
			m_goldEarnBank = ((int)~m_goldPair) - m_randomOnTheDayGold;
		}
	}
	
	public static bool isEnoughGold(int _amount)
	{
		// Compares against the stored bank without checking the pair first.
		return m_goldEarnBank >= _amount;
	}

	public static void addGold(int _amount)
	{
		checkGoldPair();
		// Positive amounts saturate at Int32.MaxValue. With the bank at MaxValue - 10 and _amount
		// 20, MaxValue - 20 is below the bank, so the bank becomes MaxValue instead of wrapping.
		// Zero and negative amounts are added as given, with no lower limit.
		if(_amount > 0)
		{
			if(System.Int32.MaxValue - _amount >= m_goldEarnBank)
			{
				m_goldEarnBank += _amount;
			}
			else
			{
				m_goldEarnBank = System.Int32.MaxValue;
			}
		}
		else
		{
			m_goldEarnBank += _amount;
		}
		// This must follow every change to the bank; otherwise the next check treats the new value
		// as a mismatch and restores the old one.
		setGoldPair();
	}

	public static int GoldEarnBank
	{
		get {
			return m_goldEarnBank;
		}
    }

	/// <summary>
	/// The gem bank mirrors the gold bank: the same offset range, a complemented pair, restore on
	/// mismatch and saturating addition.
	/// </summary>
	public static void initGemBank(int _money)//load by game system
	{
		m_gemEarnBank = _money;
		m_randomOnTheDayGem = Random.Range(-200, 200);
		setGemPair();
	}
	
	public static int getGemBankSaveData()//save by game system
	{
		checkGemPair();
		return m_gemEarnBank;
	}
	
	private static void setGemPair()
	{
		m_gemPair = ~(m_gemEarnBank + m_randomOnTheDayGem);
	}
	
	private static void checkGemPair()
	{
		if(~(m_gemEarnBank + m_randomOnTheDayGem) != m_gemPair)
		{
			Debug.LogWarning("Security Breach for Gem");
			m_gemEarnBank = ((int)~m_gemPair) - m_randomOnTheDayGem;
		}
	}
	
	public static bool isEnoughGem(int _amount)
	{
		return m_gemEarnBank >= _amount;
	}
	
	public static void addGem(int _amount)
	{
		checkGemPair();
		if(_amount > 0)
		{
			if(System.Int32.MaxValue - _amount >= m_gemEarnBank)
			{
				m_gemEarnBank += _amount;
			}
			else
			{
				m_gemEarnBank = System.Int32.MaxValue;
			}
		}
		else
		{
			m_gemEarnBank += _amount;
		}
		setGemPair();
	}
	
	public static int GemEarnBank
	{
		get {
			return m_gemEarnBank;
		}
	}
	

	/*
	 * 
	 * QUEST & MISSION
	 * 
	 */ 

	public static int MissionCount {
		get {
			return m_missionCompleteCount;
		}
		set {
			m_missionCompleteCount = value;
		}
	}

	public static int QuestCount {
		get {
			return m_questCompleteCount;
		}
		set {
			m_questCompleteCount = value;
		}
	}

	/*
	 * 
	 * PLAYER LEVEL
	 * 
	 */

	public static float PlayerLevelExperience {
		get {
			return m_playerLevelExperience;
		}
		set {
			m_playerLevelExperience = value;
		}
	}
	
	public static int PlayerLevel {
		get {
			return m_playerLevel;
		}
		set {
			m_playerLevel = value;
		}
    }

	/*
	 * 
	 * MINES
	 * 
	 */

	public static List<MineData> MineDataList {
		get {
			return m_mineDataList;
		}
		set {
			m_mineDataList = value;
		}
	}
	/// <summary>
	/// Builds ten MineData entries in a fixed order, one per power type. Without debug only NONE
	/// starts at LEVEL_1 and the rest are LOCKED, while debug gives preset levels.
	/// </summary>
	public static void InitMineDataList(bool debug) {
		m_mineDataList = new List<MineData>();
		if(debug)
		{
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.NONE, GlobalDefination.PowerLevel.LEVEL_4));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.EXPLODER, GlobalDefination.PowerLevel.LEVEL_4));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.NINJA_DART, GlobalDefination.PowerLevel.LEVEL_5));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.ROCKET_LAUNCHER, GlobalDefination.PowerLevel.LEVEL_5));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.ROLLING_GUN, GlobalDefination.PowerLevel.LEVEL_5));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SAW, GlobalDefination.PowerLevel.LEVEL_5));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SIDE_BLADE, GlobalDefination.PowerLevel.LEVEL_3));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SPIKE, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SPIN_BLADE, GlobalDefination.PowerLevel.LEVEL_5));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.WING_BOOM, GlobalDefination.PowerLevel.LEVEL_4));
		}
		else
		{
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.NONE, GlobalDefination.PowerLevel.LEVEL_1));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.EXPLODER, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.NINJA_DART, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.ROCKET_LAUNCHER, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.ROLLING_GUN, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SAW, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SIDE_BLADE, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SPIKE, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.SPIN_BLADE, GlobalDefination.PowerLevel.LOCKED));
			m_mineDataList.Add(new MineData(GlobalDefination.PowerType.WING_BOOM, GlobalDefination.PowerLevel.LOCKED));
		}
	}

	/*
	 * 
	 * Player Equips
	 * 
	 */

	public static GlobalDefination.PowerLevel EngineLevel {
		get {
			return m_engineLevel;
		}
		set {
			m_engineLevel = value;
		}
	}
	
	public static GlobalDefination.PowerLevel BurstTankLevel {
		get {
			return m_burstTankLevel;
		}
		set {
			m_burstTankLevel = value;
		}
	}

	public static GlobalDefination.PowerLevel	FlashLightLevel {
		get {
			return m_flashLightLevel;
		}
		set {
			m_flashLightLevel = value;
		}
	}


	/*
	 * 
	 * Fishes
	 * 
	 */ 
	public static void InitFishKillData() {
		// Seeds a zero total for each of the four maps so AddFishKillData and
		// getTotalFishKillCountByMap can index them directly.
		m_fishListDataCoralBay = new Dictionary<string, int>();
		m_fishListDataHazard = new Dictionary<string, int>();
		m_fishListDataFrozen = new Dictionary<string, int>();
		m_fishListDataBluehole = new Dictionary<string, int>();
		m_totalFishKilled = new Dictionary<GlobalDefination.GameMap, ulong>();
		m_totalFishKilled.Add(GlobalDefination.GameMap.CORALBAY, 0);
		m_totalFishKilled.Add(GlobalDefination.GameMap.HAZARD, 0);
		m_totalFishKilled.Add(GlobalDefination.GameMap.FROZEN, 0);
		m_totalFishKilled.Add(GlobalDefination.GameMap.BLUEHOLE, 0);
	}

	public static Dictionary<string, int> getFishKillDataFromMap(GlobalDefination.GameMap _mapId)
	{
		// Any map value not listed here yields null.
		switch(_mapId)
		{
		case GlobalDefination.GameMap.BLUEHOLE:	
			return m_fishListDataBluehole;
		case GlobalDefination.GameMap.CORALBAY:
			return m_fishListDataCoralBay;
		case GlobalDefination.GameMap.FROZEN:
			return m_fishListDataFrozen;
		case GlobalDefination.GameMap.HAZARD:
			return m_fishListDataHazard;
		}
		return null;
	}

	/// <summary>
	/// Adds _num to the fish's count, creating the entry on the first kill. It adds the same amount
	/// to the map's total so totals stay in step with the per-fish counts.
	/// </summary>
	public static void AddFishKillData(GlobalDefination.GameMap _mapId, string _fishSpriteName, int _num) {
		Dictionary<string, int> _data = getFishKillDataFromMap(_mapId);

		if(_data.ContainsKey(_fishSpriteName))
		{
			_data[_fishSpriteName] += _num;
		}
		else
		{
			_data.Add(_fishSpriteName, _num);
		}
		m_totalFishKilled[_mapId] += (ulong)_num;
	}

	public static FishCollectionData getFishKillData() {
		// The returned object shares the live dictionaries, so changes made through it alter this
		// manager's counts.
		FishCollectionData _data = new FishCollectionData ();

		_data.FishListDataCoralBay = m_fishListDataCoralBay;
		_data.FishListDataBluehole = m_fishListDataBluehole;
		_data.FishListDataFrozen = m_fishListDataFrozen;
		_data.FishListDataHazard = m_fishListDataHazard;
		return _data;
	}
	
	/// <summary>
	/// Replaces only non-null lists, keeping them by reference, and recomputes each replaced map's
	/// total from its entries. Maps with a null list keep their current data and total.
	/// </summary>
	public static void setFishKillData (FishCollectionData _data) {
		if(_data.FishListDataBluehole != null)
		{
			m_fishListDataBluehole = _data.FishListDataBluehole;
			m_totalFishKilled[GlobalDefination.GameMap.BLUEHOLE] = getTotalFishKillCount (m_fishListDataBluehole);
		}
		
		if(_data.FishListDataCoralBay != null)
		{
			m_fishListDataCoralBay = _data.FishListDataCoralBay;
			m_totalFishKilled[GlobalDefination.GameMap.CORALBAY] = getTotalFishKillCount (m_fishListDataCoralBay);
		}
		
		if(_data.FishListDataHazard != null)
		{
			m_fishListDataHazard = _data.FishListDataHazard;
			m_totalFishKilled[GlobalDefination.GameMap.HAZARD] = getTotalFishKillCount (m_fishListDataHazard);
		}
		
		if(_data.FishListDataFrozen != null)
		{
			m_fishListDataFrozen = _data.FishListDataFrozen;
			m_totalFishKilled[GlobalDefination.GameMap.FROZEN] = getTotalFishKillCount (m_fishListDataFrozen);
		}
		
	}

	private static ulong getTotalFishKillCount (Dictionary<string, int> _fishListData) {
		ulong total = 0;
		foreach(KeyValuePair<string, int> _entry in _fishListData)
		{
			total += (ulong)_entry.Value;
		}
		return total;
	}

	/// <summary>
	/// A map not seeded in InitFishKillData throws KeyNotFoundException here.
	/// </summary>
	public static ulong getTotalFishKillCountByMap (GlobalDefination.GameMap _mapId) {
		return m_totalFishKilled [_mapId];
	}

	/// <summary>
	/// Sums the cached per-map totals rather than walking the dictionaries.
	/// </summary>
	public static ulong getTotalFishKill () {
		ulong total = 0;
		foreach(KeyValuePair<GlobalDefination.GameMap, ulong> _entry in m_totalFishKilled)
		{
			total += _entry.Value;
		}
		return total;
	}


	/*
	 * 
	 * Game Map Stats & Data
	 * 
	 */ 

	public static List<GameMapData> GameMapDataList {
		get {
			return m_gameMapDataList;
		}
	}
	
	public static void setGameMapData (List<GameMapData> _data) {
		m_gameMapDataList = _data;
	}

	/// <summary>
	/// Creates one entry for each of the four maps. Without debug only CORALBAY starts UNLOCKED.
	/// </summary>
	public static void InitGameMapDataList (bool debug) {
		m_gameMapDataList = new List<GameMapData>();
		if(debug)
		{
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.HAZARD, GlobalDefination.GameMapLevel.NEW, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.BLUEHOLE, GlobalDefination.GameMapLevel.NEW, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.FROZEN, GlobalDefination.GameMapLevel.LOCKED, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.CORALBAY, GlobalDefination.GameMapLevel.UNLOCKED, 0, 0, 0));
		}
		else
		{
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.HAZARD, GlobalDefination.GameMapLevel.LOCKED, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.BLUEHOLE, GlobalDefination.GameMapLevel.LOCKED, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.FROZEN, GlobalDefination.GameMapLevel.LOCKED, 0, 0, 0));
			m_gameMapDataList.Add(new GameMapData(GlobalDefination.GameMap.CORALBAY, GlobalDefination.GameMapLevel.UNLOCKED, 0, 0, 0));
		}

	}

	public static void setGameMapLevel(GlobalDefination.GameMap _mapId, GlobalDefination.GameMapLevel _level) {
		// A map with no entry is ignored here; getMapLevel reports such a map as LOCKED and
		// getGameMapBestDepthMeterByMapType reports 0.
		int _index = IndexOfMapId (_mapId);
		if(_index != -1) {
			m_gameMapDataList[_index].MapLevel = _level;
		}
	}

	public static GlobalDefination.GameMapLevel getMapLevel(GlobalDefination.GameMap _mapId) {
		int _index = IndexOfMapId (_mapId);
		if(_index != -1) {
			return m_gameMapDataList[_index].MapLevel;
		}
		return GlobalDefination.GameMapLevel.LOCKED;
	}

	public static int getGameMapBestDepthMeterByMapType(GlobalDefination.GameMap _mapId)
	{
		int _index = IndexOfMapId (_mapId);
		if(_index != -1) {
			return m_gameMapDataList [_index].BestDepth;
		}
		return 0;
	}

	public static int addPlayCount (GlobalDefination.GameMap _mapId)
	{
		int _totalPlayCount = 0;
		// Calls addPlayCount on the matching entry, then sums PlayCount over all entries, reading
		// each one after that call.
		for(int i = 0 ; i < m_gameMapDataList.Count ; i++) {
			if(m_gameMapDataList[i].MapId == _mapId) {
				m_gameMapDataList[i].addPlayCount();
			}
			_totalPlayCount += m_gameMapDataList[i].PlayCount;
		}
		return _totalPlayCount;
	}

	public static int getTotalPlayCount() {
		int _totalPlayCount = 0;
		for(int i = 0 ; i < m_gameMapDataList.Count ; i++) {
			_totalPlayCount += m_gameMapDataList[i].PlayCount;
		}
		return _totalPlayCount;
	}

	public static bool addDepthToMap(GlobalDefination.GameMap _mapId, int _depth, out ulong totalDepth) {
		// Returns true only when _depth beats the best depth of every map, the played one
		// included. The played map still records its own new best when another map blocks the
		// result. Example: bests of 300 on the played map and 500 elsewhere, with _depth 400, set
		// the played map to 400 and return false.
		bool _isNewBestDepth = true;
		totalDepth = 0;
		for(int i = 0 ; i < m_gameMapDataList.Count ; i++) {
				
			if(m_gameMapDataList[i].MapId == _mapId) {
				// Adds the run's depth to this map's accumulated meters before the best check.
				// totalDepth then sums TotalMeter over all maps.
				m_gameMapDataList[i].addMeterDepth((ulong)_depth);
				if(m_gameMapDataList[i].BestDepth >= _depth)
				{
					_isNewBestDepth = false;
				}
				else
				{
					m_gameMapDataList[i].BestDepth = _depth;
				}
			}
			else if(m_gameMapDataList[i].BestDepth >= _depth)
			{
				_isNewBestDepth = false;
			}
			totalDepth += m_gameMapDataList[i].TotalMeter;
		}
		return _isNewBestDepth;
	}

	public static bool addScoreToMap(GlobalDefination.GameMap _mapId, int _score, GlobalDefination.PowerType _weapon) {
		bool _isNewHighscore = true;
		// Every entry is asked with the played map id, weapon and score, with no early exit. The
		// result is true only if each checkBestScore call returns true.
		for(int i = 0 ; i < m_gameMapDataList.Count ; i++) {
			if(!m_gameMapDataList[i].checkBestScore(_mapId, _weapon, _score))
			{
				_isNewHighscore = false;
			}
		}
		return _isNewHighscore;
	}

	public static int GetMostHighscoreByAllMaps()
	{
		// Starts at 0, so the result is 0 for an empty list and never negative.
		int _score = 0;
		for(int i = 0 ; i < m_gameMapDataList.Count ; i++) {
			if(m_gameMapDataList[i].getHighestScore() > _score)
			{
				_score = m_gameMapDataList[i].getHighestScore();
			}
		}
		return _score;
	}

	private static int IndexOfMapId(GlobalDefination.GameMap _mapId)
	{
		return m_gameMapDataList.FindIndex(ni => ni.MapId == _mapId);
	}

	/// <summary>
	/// The getter creates an empty list on first read, and again after null has been assigned.
	/// </summary>
	public static List<TutorialData> TutorialDataList {
		get {
			if(m_tutorialDataList == null)
			{
				m_tutorialDataList = new List<TutorialData>();
			}
			return m_tutorialDataList;
		}
		set {
			if(m_tutorialDataList == null)
			{
				m_tutorialDataList = new List<TutorialData>();
			}
			m_tutorialDataList = value;
		}
	}

	/// <summary>
	/// Created on first access when Init has not run.
	/// </summary>
	public static MissionSystem Mission {
		get {
			if(m_mission == null) {
				m_mission = new MissionSystem();
			}
			return m_mission;
		}
	}

	public static PlayerLifeData PlayerGameLife {
		get {
			if(m_playerLifeData == null) {
				m_playerLifeData = new PlayerLifeData();
			}
			return m_playerLifeData;
		}
		set {
			m_playerLifeData = value;
		}
	}
	/*
	 * 
	 * SHOP Data
	 * 
	 */
	public static GlobalDefination.PremiumRewardDoubleCoin PremiumDoubleCoin
	{
		get{ return m_premiumDoubleCoin;}
		set{ m_premiumDoubleCoin = value;}
	}

	private static void InitLastSaveRecordData()
	{
		m_lastSaveRecord = new LastSaveRecordData ();
		m_lastSaveRecord.LastGameMapPlayed = GlobalDefination.GameMap.CORALBAY;
		m_lastSaveRecord.LastPowerTypePlayed = GlobalDefination.PowerType.NONE;
	}

	public static LastSaveRecordData LastSaveRecord
	{
		get { return m_lastSaveRecord;}
		set { m_lastSaveRecord = value;}
	}

	private static void InitFreeGoldData()
	{
		m_freeGoldData = new FreeGoldData ();
	}

	public static FreeGoldData FreeGoldSaveData
	{
		get{ return m_freeGoldData;}
	}

	public static void setFreeGoldSaveData(FreeGoldData _data)
	{
		m_freeGoldData = _data;
	}

	public static bool getIsFreeGoldGive (GlobalDefination.FreeGoldType _type) 
	{
		return m_freeGoldData.freeGold.Contains (_type);
	}

	public static void setFreeGoldGived (GlobalDefination.FreeGoldType _type)
	{
		if (!m_freeGoldData.freeGold.Contains (_type)) {
			m_freeGoldData.freeGold.Add(_type);
		}
	}

	public static void setInviteFriendCount (int _count)
	{
		// Records the friend count as a baseline only while it is still -1, meaning none recorded,
		// and before FB_INVITE has been granted.
		if (m_freeGoldData.facebookFriendCount == -1 && !m_freeGoldData.freeGold.Contains (GlobalDefination.FreeGoldType.FB_INVITE)) {
			m_freeGoldData.facebookFriendCount = _count;
		}
	}

	public static bool isInviteFriendCountReach (int _nowCount)
	{
		// Example: with a baseline of 10, a current count of 10 + FB_INVITE_COUNT or more returns
		// true. A missing baseline or an already granted reward returns false.
		if (m_freeGoldData.facebookFriendCount == -1 || m_freeGoldData.freeGold.Contains (GlobalDefination.FreeGoldType.FB_INVITE)) {
			return false;
		}
		return ((_nowCount - m_freeGoldData.facebookFriendCount) >= GlobalDefination.FB_INVITE_COUNT);
	}

	public static int getInviteFriendCount ()
	{
		return m_freeGoldData.facebookFriendCount;
	}
}

/// <summary>
/// Pairs a power type with its level; InitMineDataList creates one per power type.
/// </summary>
public class MineData
{
	private GlobalDefination.PowerType m_powerType;
	private GlobalDefination.PowerLevel m_powerLevel;

	public MineData ()
	{
	}

	public MineData(GlobalDefination.PowerType type, GlobalDefination.PowerLevel level)
	{
		m_powerType = type;
		m_powerLevel = level;
	}

	public GlobalDefination.PowerType Type {
		get {
			return m_powerType;
		}
		set {
			m_powerType = value;
		}
	}

	public GlobalDefination.PowerLevel Level {
		get {
			return m_powerLevel;
		}
		set {
			m_powerLevel = value;
		}
	}
}
