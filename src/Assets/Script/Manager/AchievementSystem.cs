using UnityEngine;
using System.Collections.Generic;

// The order is kept: the "ASD" save holds each type as its number.
public enum AchievementType
{
	GAME_COUNT,
	DIVE_DISTANCE,
	MUL_COUNT,
	MOBFISH_COUNT,
	MOBFISH_COUNT_TOTAL,
	COLLECTION_CORAL,
	COLLECTION_HAZARD,
	COLLECTION_FROZEN,
	COLLECTION_BLUEHOLE,
	QUEST_COUNT,
	MISSION_COUNT,
	WEAPON_UPGRADE
}

// One entry of the "ASD" save: the highest value reached for a type.
public class AchievementSaveData
{
	public AchievementType m_type;
	public int m_count;

	public AchievementSaveData()
	{
	}

	public AchievementSaveData(AchievementType _type, int _count)
	{
		m_type = _type;
		m_count = _count;
	}
}

// One Google Play achievement (GameData/Achievement/AchievementData): unlocked once its type reaches target.
public class AchievementData
{
	public AchievementType type;
	public string identifier;
	public int target;
}

public class AchievementSystem
{
	private const string ACHIEVEMENT_DATA = "GameData/Achievement/AchievementData";

	private static AchievementSystem m_instance = null;

	private Dictionary<AchievementType, int> m_counts;
	private AchievementData[] m_achievementDatas;

	public static AchievementSystem Instance
	{
		get
		{
			if(m_instance == null)
			{
				Init();
			}
			return m_instance;
		}
	}

	// At boot: empty counts (the save is loaded after) and the achievement list.
	public static void Init()
	{
		m_instance = new AchievementSystem();
	}

	private AchievementSystem()
	{
		m_counts = new Dictionary<AchievementType, int>();
		m_achievementDatas = new AchievementData[0];

		TextAsset _text = Resources.Load(ACHIEVEMENT_DATA) as TextAsset;
		if(_text != null)
		{
			m_achievementDatas = Util.readData<AchievementData>(_text.text);
		}
	}

	// _total is the value reached (a run's best or a running total, as each caller counts it);
	// the callers also pass totals as _increment (MOBFISH_COUNT_TOTAL), so only _total is kept.
	public void AddAchievement(AchievementType _type, int _increment, int _total)
	{
		int _previous = GetCount(_type);
		if(_total <= _previous)
		{
			return;
		}
		m_counts[_type] = _total;

		for(int i = 0; i < m_achievementDatas.Length; i++)
		{
			AchievementData _data = m_achievementDatas[i];
			if(_data.type == _type && _previous < _data.target && _total >= _data.target)
			{
				GameAgent.Instance.submitAchievement(_data.identifier);
			}
		}
	}

	private int GetCount(AchievementType _type)
	{
		int _count = 0;
		m_counts.TryGetValue(_type, out _count);
		return _count;
	}

	public AchievementSaveData[] getSaveData()
	{
		List<AchievementSaveData> _data = new List<AchievementSaveData>();
		foreach(KeyValuePair<AchievementType, int> _entry in m_counts)
		{
			_data.Add(new AchievementSaveData(_entry.Key, _entry.Value));
		}
		return _data.ToArray();
	}

	public void setSaveData(AchievementSaveData[] _data)
	{
		m_counts.Clear();
		for(int i = 0; i < _data.Length; i++)
		{
			if(_data[i] != null)
			{
				m_counts[_data[i].m_type] = _data[i].m_count;
			}
		}
	}
}
