/*
 * Holds the daily mission and each map's fish missions for the "GMISSD" save. The save properties
 * hand the four map lists and the daily record to and from MissionSaveData. A map's missions are
 * built on first read from FishManager's zone data, one per rarity in MISSION_RARITIES, each with
 * up to three distinct random fish. AddMissionFish counts kills up to each target, and
 * ResetMission replaces a finished mission. The daily mission is made on first read as either a
 * fish or a weapon kind. ShowDailyMissionPopup marks it seen, pays the gold when it is done and
 * opens the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// The daily mission: kill m_killAmount fish of one species (FISH) or with one weapon (WEAPON) before m_missionMaxTime runs out.
public class DailyMissionRecord
{
	public GlobalDefination.DailyMissionType m_type;
	public string m_fishTypeForFishMission;
	public GlobalDefination.GameMap m_fishMapForFishMission;
	public GlobalDefination.PowerType m_powerTypeForWeaponMission;
	public string m_missionStartTime;		// DateTime.ToBinary() as text, like PlayerLifeData.LastTimerRecord
	public float m_missionMaxTime;			// seconds
	public int m_killAmount;
	public int m_killCount;
	public bool m_isNew;					// not shown to the player yet
	public bool m_isCompleted;				// completion shown and rewarded
}

// One fish mission of a map: kill m_killAmount[i] of every fish m_fishName[i] of one rarity.
public class FishMissionRecord
{
	public GlobalDefination.FishRarity m_rarity;
	public string[] m_fishName;
	public int[] m_killAmount;
	public int[] m_killCount;
}

// The "GMISSD" save.
public class MissionSaveData
{
	public DailyMissionRecord DailyMissionSave;
	public List<FishMissionRecord> CoralBayMissionSave;
	public List<FishMissionRecord> HazardMissionSave;
	public List<FishMissionRecord> FrozenMissionSave;
	public List<FishMissionRecord> BlueholeMissionSave;
}

public class MissionSystem
{
	public const int MISSION_FISH_COUNT = 3;
	/// <summary>
	/// 24 * 60 * 60 = 86,400 seconds, one day, copied into each new record's m_missionMaxTime.
	/// </summary>
	public const float DAILY_MISSION_TIME = 24 * 60 * 60;
	public const int DAILY_MISSION_REWARD = 500;
	/// <summary>
	/// These bounds are inclusive: the Range calls in GenerateNewDailyMission add 1 to the max
	/// because the int overload of Random.Range excludes it.
	/// </summary>
	private const int DAILY_FISH_KILL_MIN = 5;
	private const int DAILY_FISH_KILL_MAX = 15;
	private const int DAILY_WEAPON_KILL_MIN = 30;
	private const int DAILY_WEAPON_KILL_MAX = 80;

	// Only these rarities have missions (the callers ask for no other).
	private static readonly GlobalDefination.FishRarity[] MISSION_RARITIES = {
		GlobalDefination.FishRarity.RARE,
		GlobalDefination.FishRarity.UNIQUE,
		GlobalDefination.FishRarity.SPECIAL
	};

	private DailyMissionRecord m_dailyMission;
	/// <summary>
	/// One list per map, filled either by the save setters or lazily by GetMapMissions. A list set
	/// to null is rebuilt on its next read.
	/// </summary>
	private Dictionary<GlobalDefination.GameMap, List<FishMissionRecord>> m_fishMissions;

	public MissionSystem()
	{
		m_fishMissions = new Dictionary<GlobalDefination.GameMap, List<FishMissionRecord>>();
	}

	#region save data
	public DailyMissionRecord DailyMissionData {
		get { return m_dailyMission; }
		set { m_dailyMission = value; }
	}

	/// <summary>
	/// This getter never returns null, so reading it to build a save creates the map's missions
	/// when there are none yet.
	/// </summary>
	public List<FishMissionRecord> CoralBayMission {
		get { return GetMapMissions(GlobalDefination.GameMap.CORALBAY); }
		set { m_fishMissions[GlobalDefination.GameMap.CORALBAY] = value; }
	}

	public List<FishMissionRecord> HazardMission {
		get { return GetMapMissions(GlobalDefination.GameMap.HAZARD); }
		set { m_fishMissions[GlobalDefination.GameMap.HAZARD] = value; }
	}

	public List<FishMissionRecord> FrozenMission {
		get { return GetMapMissions(GlobalDefination.GameMap.FROZEN); }
		set { m_fishMissions[GlobalDefination.GameMap.FROZEN] = value; }
	}

	public List<FishMissionRecord> BlueholeMission {
		get { return GetMapMissions(GlobalDefination.GameMap.BLUEHOLE); }
		set { m_fishMissions[GlobalDefination.GameMap.BLUEHOLE] = value; }
	}
	#endregion

	#region fish mission
	// A map's missions, made on first use once the fish data is there.
	private List<FishMissionRecord> GetMapMissions(GlobalDefination.GameMap _map)
	{
		List<FishMissionRecord> _missions = null;
		// TryGetValue leaves null for a missing key, so a missing entry and a stored null entry
		// are both rebuilt below.
		m_fishMissions.TryGetValue(_map, out _missions);
		// If zone fish data is not loaded yet, each mission is built with empty arrays and then
		// cached, so it stays empty until ResetMission replaces it.
		if(_missions == null)
		{
			_missions = new List<FishMissionRecord>();
			for(int i = 0; i < MISSION_RARITIES.Length; i++)
			{
				_missions.Add(CreateFishMission(_map, MISSION_RARITIES[i]));
			}
			m_fishMissions[_map] = _missions;
		}
		return _missions;
	}

	private FishMissionRecord GetFishMission(GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		List<FishMissionRecord> _missions = GetMapMissions(_map);
		// Null entries in the list are skipped.
		FishMissionRecord _mission = _missions.Find(ni => ni != null && ni.m_rarity == _rarity);
		// A rarity outside MISSION_RARITIES, such as COMMON, gets no mission and null is returned.
		// An allowed rarity that is missing from the list is created and appended.
		if(_mission == null && Array.IndexOf(MISSION_RARITIES, _rarity) != -1)
		{
			_mission = CreateFishMission(_map, _rarity);
			_missions.Add(_mission);
		}
		return _mission;
	}

	// Up to MISSION_FISH_COUNT fish of the rarity, each with its mission_kill_amount_min..max kills.
	private FishMissionRecord CreateFishMission(GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		List<FishData> _pool = new List<FishData>();
		Dictionary<string, FishData> _zoneFish = FishManager.Instance.getZoneFishData(_map);
		if(_zoneFish != null)
		{
			foreach(FishData _fish in _zoneFish.Values)
			{
				if(_fish.type == _rarity)
				{
					_pool.Add(_fish);
				}
			}
		}

		// For example, a zone with 5 RARE fish gives a 3-fish mission, one with 2 gives a 2-fish
		// mission, and one with none gives empty arrays.
		int _count = Mathf.Min(MISSION_FISH_COUNT, _pool.Count);
		FishMissionRecord _mission = new FishMissionRecord();
		_mission.m_rarity = _rarity;
		_mission.m_fishName = new string[_count];
		_mission.m_killAmount = new int[_count];
		_mission.m_killCount = new int[_count];
		for(int i = 0; i < _count; i++)
		{
			int _index = UnityEngine.Random.Range(0, _pool.Count);
			FishData _fish = _pool[_index];
			// Removing the picked fish from the pool keeps the names in one mission distinct.
			_pool.RemoveAt(_index);

			_mission.m_fishName[i] = _fish.sprite_name;
			// The +1 makes mission_kill_amount_max inclusive. Max(1, …) keeps every target at
			// least 1: with min = max = 0, Range(0, 1) gives 0, which becomes 1.
			_mission.m_killAmount[i] = Mathf.Max(1, UnityEngine.Random.Range(_fish.mission_kill_amount_min, _fish.mission_kill_amount_max + 1));
		}
		return _mission;
	}

	public void AddMissionFish(string _fishName, GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		FishMissionRecord _mission = GetFishMission(_map, _rarity);
		if(_mission == null)
		{
			return;
		}
		// A fish that is not in this mission gives -1 and is ignored. A fish already at its target
		// stops counting.
		int _index = Array.IndexOf(_mission.m_fishName, _fishName);
		if(_index != -1 && _mission.m_killCount[_index] < _mission.m_killAmount[_index])
		{
			_mission.m_killCount[_index]++;
		}
	}

	public bool GetIsMissionDone(GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		FishMissionRecord _mission = GetFishMission(_map, _rarity);
		// An empty mission, with no fish of this rarity in the zone, never counts as done.
		if(_mission == null || _mission.m_fishName.Length == 0)
		{
			return false;
		}
		for(int i = 0; i < _mission.m_fishName.Length; i++)
		{
			if(_mission.m_killCount[i] < _mission.m_killAmount[i])
			{
				return false;
			}
		}
		return true;
	}

	public string[] GetMissionFish(GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		FishMissionRecord _mission = GetFishMission(_map, _rarity);
		if(_mission == null)
		{
			return new string[0];
		}
		// This returns the record's own array, so changes made by the caller change the mission.
		return _mission.m_fishName;
	}

	// A done mission gives way to a new one of the same rarity.
	public void ResetMission(GlobalDefination.GameMap _map, GlobalDefination.FishRarity _rarity)
	{
		List<FishMissionRecord> _missions = GetMapMissions(_map);
		// This removes every record of the rarity as well as any null entries, then appends the
		// new one, so the list order can change.
		_missions.RemoveAll(ni => ni == null || ni.m_rarity == _rarity);
		_missions.Add(CreateFishMission(_map, _rarity));
	}
	#endregion

	#region daily mission
	public DailyMissionRecord GetDailyMission()
	{
		if(m_dailyMission == null)
		{
			GenerateNewDailyMission();
		}
		return m_dailyMission;
	}

	public void GenerateNewDailyMission()
	{
		DailyMissionRecord _mission = new DailyMissionRecord();
		// The start time is UTC, stored as the ToBinary value written as text.
		_mission.m_missionStartTime = DateTime.UtcNow.ToBinary().ToString();
		_mission.m_missionMaxTime = DAILY_MISSION_TIME;
		_mission.m_isNew = true;
		_mission.m_isCompleted = false;
		_mission.m_killCount = 0;

		List<FishData> _fishPool = new List<FishData>();
		List<GlobalDefination.GameMap> _fishMaps = new List<GlobalDefination.GameMap>();
		// Without map data the fish pool stays empty, so the mission below is always the weapon
		// kind.
		if(GameDataManager.GameMapDataList != null)
		{
			foreach(GlobalDefination.GameMap _map in Enum.GetValues(typeof(GlobalDefination.GameMap)))
			{
				Dictionary<string, FishData> _zoneFish = FishManager.Instance.getZoneFishData(_map);
				// Maps with no zone fish data and locked maps add no fish.
				if(_zoneFish == null || GameDataManager.getMapLevel(_map) == GlobalDefination.GameMapLevel.LOCKED)
				{
					continue;
				}
				foreach(FishData _fish in _zoneFish.Values)
				{
					// The two lists stay parallel, so _fishMaps[i] is the map of _fishPool[i].
					// Every fish is one entry, so a zone with more fish is more likely to be
					// picked.
					_fishPool.Add(_fish);
					_fishMaps.Add(_map);
				}
			}
		}

		List<GlobalDefination.PowerType> _weaponPool = new List<GlobalDefination.PowerType>();
		if(GameDataManager.MineDataList != null)
		{
			for(int i = 0; i < GameDataManager.MineDataList.Count; i++)
			{
				GlobalDefination.PowerLevel _level = GameDataManager.MineDataList[i].Level;
				// Only weapons whose level is neither NONE nor LOCKED can be the target.
				if(_level != GlobalDefination.PowerLevel.NONE && _level != GlobalDefination.PowerLevel.LOCKED)
				{
					_weaponPool.Add(GameDataManager.MineDataList[i].Type);
				}
			}
		}
		// When no weapon qualifies, the weapon mission asks for kills with PowerType.NONE.
		if(_weaponPool.Count == 0)
		{
			_weaponPool.Add(GlobalDefination.PowerType.NONE);
		}

		// Range(0, 2) returns 0 or 1, so a fish mission has a one-in-two chance when the pool has
		// fish; otherwise the mission is always the weapon kind.
		if(_fishPool.Count > 0 && UnityEngine.Random.Range(0, 2) == 0)
		{
			int _index = UnityEngine.Random.Range(0, _fishPool.Count);
			_mission.m_type = GlobalDefination.DailyMissionType.FISH;
			_mission.m_fishTypeForFishMission = _fishPool[_index].sprite_name;
			_mission.m_fishMapForFishMission = _fishMaps[_index];
			// This gives 5 to 15 kills.
			_mission.m_killAmount = UnityEngine.Random.Range(DAILY_FISH_KILL_MIN, DAILY_FISH_KILL_MAX + 1);
		}
		else
		{
			_mission.m_type = GlobalDefination.DailyMissionType.WEAPON;
			_mission.m_fishTypeForFishMission = string.Empty;
			_mission.m_powerTypeForWeaponMission = _weaponPool[UnityEngine.Random.Range(0, _weaponPool.Count)];
			// This gives 30 to 80 kills.
			_mission.m_killAmount = UnityEngine.Random.Range(DAILY_WEAPON_KILL_MIN, DAILY_WEAPON_KILL_MAX + 1);
		}
		m_dailyMission = _mission;
	}

	// End of a run: the kills that count for the daily mission.
	public void AddDailyMission(int _amount)
	{
		DailyMissionRecord _mission = GetDailyMission();
		// The count is capped at the target: with a target of 12, a count of 10 plus 5 kills gives
		// 12.
		_mission.m_killCount = Mathf.Min(_mission.m_killAmount, _mission.m_killCount + _amount);
	}

	public bool GetIsDailyMissionDone()
	{
		DailyMissionRecord _mission = GetDailyMission();
		return _mission.m_killCount >= _mission.m_killAmount;
	}

	// Done and already rewarded in an earlier run.
	public bool GetIsDailyMissionCompletedOnPreviousGame()
	{
		return GetDailyMission().m_isCompleted;
	}

	// _isCompleted: the mission was just done (reward it); otherwise show what it asks.
	public void ShowDailyMissionPopup(bool _isCompleted, bool _fromMainMenu = false)
	{
		DailyMissionRecord _mission = GetDailyMission();
		// The mission is marked as seen even when the popup only shows what it asks.
		_mission.m_isNew = false;

		if(_isCompleted)
		{
			_mission.m_isCompleted = true;
			// The gold is paid before the UnlockSystem check, so the reward is still given when no
			// popup can open.
			GameSystem.AddGoldToGoldBank(DAILY_MISSION_REWARD, true);
		}

		if(Singleton<UnlockSystem>.Instance == null)
		{
			return;
		}
		// From the main menu the popup opens immediately; otherwise it waits in the queue.
		UnlockIAP _popup = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY,
			_fromMainMenu ? GlobalDefination.PopInsertType.IMMEDIATE : GlobalDefination.PopInsertType.QUEUE,
			UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
		if(_isCompleted)
		{
			_popup.setMoney(GlobalDefination.MissionRewardType.COIN, DAILY_MISSION_REWARD);
		}
		else
		{
			_popup.setText(GetDailyMissionText(_mission));
		}
	}

	private string GetDailyMissionText(DailyMissionRecord _mission)
	{
		string _target;
		if(_mission.m_type == GlobalDefination.DailyMissionType.FISH)
		{
			_target = _mission.m_fishTypeForFishMission;
			FishData _fish = FishManager.Instance.getFishDataFrom(_mission.m_fishMapForFishMission, _mission.m_fishTypeForFishMission);
			// When the fish data has no display name, the sprite name stored in the mission is
			// shown.
			if(!string.IsNullOrEmpty(_fish.name))
			{
				_target = _fish.name;
			}
		}
		else
		{
			_target = _mission.m_powerTypeForWeaponMission.ToString();
			// If ShopSystem is not ready or has no data for the weapon, the enum name is shown.
			ShopWeaponData _weapon = MonoSingleton<ShopSystem>.isInstanceReady ? MonoSingleton<ShopSystem>.Instance.getWeaponDataFromType(_mission.m_powerTypeForWeaponMission) : null;
			if(_weapon != null)
			{
				_target = _weapon.name;
			}
			_target = "fish with " + _target;
		}
		// For example, a count of 4 against a target of 9 gives "4/9 " followed by the fish name,
		// or by "fish with " and the weapon name.
		return string.Format("{0}/{1} {2}", _mission.m_killCount, _mission.m_killAmount, _target);
	}
	#endregion
}
