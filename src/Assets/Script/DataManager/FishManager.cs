/*
 * Loads the fish tables of four zones and a table of power items from text assets under Resources,
 * indexing fish by sprite_name and power items by map. One shared instance is created by the
 * static Init, which loads the tables once; Instance only returns that instance. Per-zone
 * completion flags compare saved kill data from GameDataManager with the table sizes;
 * checkOnceCompleteGame sets them, and isFishSetComplete and checkSendAchievment read them. The
 * tables must be loaded before the completion checks run, because those checks read the table
 * counts.
 */
using System.Collections.Generic;
using UnityEngine;
using static GlobalDefination;

public class FishManager
{
    // DATA
    public Dictionary<string, FishData> m_coralFishDatas {get; private set;}
    public Dictionary<string, FishData> m_hazardFishDatas {get; private set;}
    public Dictionary<string, FishData> m_frozenFishDatas {get; private set;}
    public Dictionary<string, FishData> m_blueholeFishDatas {get; private set;}
    public Dictionary<GameMap, PowerItemData> m_powerItemData {get; private set;}
    // COLLECT
    public bool m_isCoralFishCompleted {get; private set;}
    public bool m_isHazardFishCompleted {get; private set;}
    public bool m_isFrozenFishCompleted {get; private set;}
    public bool m_isBlueholeFishCompleted {get; private set;}




    // SINGLETON
    protected bool m_isDataReady = false;
    /// <summary>
    /// Stays null until Init runs, so Instance returns null before that.
    /// </summary>
    protected static FishManager m_instance = null;
    /// <summary>
    /// Public, but an instance built here is not the one Instance returns and has no tables until
    /// its own init is called.
    /// </summary>
    public FishManager ()
    {
        this.m_isDataReady = false;
        this.m_isCoralFishCompleted   = false;
        this.m_isHazardFishCompleted  = false;
        this.m_isFrozenFishCompleted  = false;
        this.m_isBlueholeFishCompleted = false;
    }

    /// <summary>
    /// Later calls do nothing, so data is loaded at most once for the shared instance.
    /// </summary>
    public static void Init()
    {
        if (m_instance == null)
        {
            m_instance = new FishManager ();
            m_instance.init();
        }
    }

    public static FishManager Instance {
        get { return m_instance; }
    }

    /// DATA
    #region DATA
    public void init()
    {
        // Makes repeated calls cheap: the assets are read only on the first successful pass.
        if (m_isDataReady)
            return;

        // Each asset must exist: Resources.Load returns null when none is found, the as-cast keeps
        // it null, and reading .text then throws before m_isDataReady is set.
        TextAsset _dir  = Resources.Load("GameData/Fish/HazardData") as TextAsset;
        m_hazardFishDatas = populateFishData(Util.readData<FishData>(_dir.text));

        _dir            = Resources.Load("GameData/Fish/CoralData") as TextAsset;
        m_coralFishDatas = populateFishData(Util.readData<FishData>(_dir.text));
        
        _dir            = Resources.Load("GameData/Fish/FrozenData") as TextAsset;
        m_frozenFishDatas = populateFishData(Util.readData<FishData>(_dir.text));
        
        _dir            = Resources.Load("GameData/Fish/BlueholeData") as TextAsset;
        m_blueholeFishDatas = populateFishData(Util.readData<FishData>(_dir.text));
        
        _dir            = Resources.Load("GameData/Fish/PowerItemData") as TextAsset;
        m_powerItemData = populatePowerItemData(Util.readData<PowerItemData>(_dir.text));

        m_isDataReady = true;
    }
    /// <summary>
    /// Dictionary.Add throws on a repeated sprite_name, so every row of a zone table needs a
    /// distinct sprite name.
    /// </summary>
    private Dictionary<string, FishData> populateFishData( FishData[] _data)
    {
        Dictionary<string, FishData> _newData = new Dictionary<string, FishData>();
        for(int i=0; i<_data.Length; ++i)
        {
            _newData.Add(_data[i].sprite_name, _data[i]);
        }
        return _newData;
    }
    /// <summary>
    /// Keyed by each row's type field, so the table may list each map at most once or Add throws.
    /// </summary>
    private Dictionary<GameMap, PowerItemData> populatePowerItemData(PowerItemData[] _data)
    {
        Dictionary<GameMap, PowerItemData> _newData = new Dictionary<GameMap, PowerItemData>();
        for(int i=0; i<_data.Length; ++i)
        {
            _newData.Add(_data[i].type, _data[i]);
        }
        return _newData;
    }

    /// <summary>
    /// Maps outside these four zones get null, not an empty dictionary.
    /// </summary>
    public Dictionary<string, FishData> getZoneFishData(GameMap _mapId)
    {
        switch (_mapId) 
        {
            case GameMap.CORALBAY:
                return m_coralFishDatas;
            case GameMap.BLUEHOLE:
                return m_blueholeFishDatas;
            case GameMap.FROZEN:
                return m_frozenFishDatas;
            case GameMap.HAZARD:
                return m_hazardFishDatas;
            default:
                return null;
        }
    }
    /// <summary>
    /// _mapId must be one of the four zones, since a null table has no ContainsKey. A name not in
    /// the table yields a new FishData rather than null.
    /// </summary>
    public FishData getFishDataFrom(GameMap _mapId, string _name)
    {
        Dictionary<string, FishData> _data = getZoneFishData(_mapId);
        if (_data.ContainsKey (_name))
            return _data[_name];
        else
            return new FishData();
    }
    /// <summary>
    /// The indexer throws KeyNotFoundException for a map absent from the power item table.
    /// </summary>
    public PowerItemData getPowerItemDataFromMap(GameMap _mapId)
    {
        return this.m_powerItemData[_mapId];
    }
    #endregion
    /// END OF DATA

    /// COLLECTION
    #region COLLECTION
    public void initOnceDataLoaded()
    {
        // Calls into GameDataManager for kill data, so saved progress must be available as well as
        // the tables; the return values are dropped and only the flags matter here.
        checkOnceCompleteGame(GameMap.CORALBAY);
        checkOnceCompleteGame(GameMap.HAZARD);
        checkOnceCompleteGame(GameMap.FROZEN);
        checkOnceCompleteGame(GameMap.BLUEHOLE);
    }

    /// <summary>
    /// A zone counts as complete when its saved kill entry count equals its table size. Returns
    /// true only on the call that first sets the flag; once set, later calls return false. Example:
    /// 20 coral fish and 20 kill entries give true, then false afterwards. Unlisted maps fall to
    /// the coral branch through default.
    /// </summary>
    public bool checkOnceCompleteGame(GameMap _mapId)
    {
        switch (_mapId) 
        {
            case GameMap.CORALBAY:
            default:
                if(m_isCoralFishCompleted)
                    return false;
                m_isCoralFishCompleted   = GameDataManager.getFishKillDataFromMap(GameMap.CORALBAY).Count==m_coralFishDatas.Count;
                return m_isCoralFishCompleted;
            case GameMap.HAZARD:
                if(m_isHazardFishCompleted)
                    return false;
                m_isHazardFishCompleted   = GameDataManager.getFishKillDataFromMap(GameMap.HAZARD).Count==m_hazardFishDatas.Count;
                return   m_isHazardFishCompleted;
            case GameMap.FROZEN:
                if(m_isFrozenFishCompleted)
                    return false;
                m_isFrozenFishCompleted   = GameDataManager.getFishKillDataFromMap(GameMap.FROZEN).Count==m_frozenFishDatas.Count;
                return  m_isFrozenFishCompleted;
            case GameMap.BLUEHOLE:
                if(m_isBlueholeFishCompleted)
                    return false;
                m_isBlueholeFishCompleted   = GameDataManager.getFishKillDataFromMap(GameMap.BLUEHOLE).Count==m_blueholeFishDatas.Count;
                return  m_isBlueholeFishCompleted;
        }
    }

    /// <summary>
    /// Read-only counterpart of checkOnceCompleteGame; unlisted maps also report the coral flag.
    /// </summary>
    public bool isFishSetComplete(GameMap _mapId)
    {
        switch (_mapId) 
        {
            case GameMap.CORALBAY:
            default:
                return m_isCoralFishCompleted;
            case GameMap.HAZARD:
                return m_isHazardFishCompleted;
            case GameMap.FROZEN:   
                return m_isFrozenFishCompleted;
            case GameMap.BLUEHOLE:
                return m_isBlueholeFishCompleted;
        }
    }
    /// <summary>
    /// Unlike the two methods above there is no default, so other maps send nothing. While a flag
    /// is set, each call sends the achievement again with arguments 1, 1.
    /// </summary>
    public void checkSendAchievment(GameMap _mapId)
    {
        switch (_mapId) 
        {
            case GameMap.CORALBAY:
                if(m_isCoralFishCompleted)
                    AchievementSystem.Instance.AddAchievement(AchievementType.COLLECTION_CORAL, 1, 1);
                break;
            case GameMap.HAZARD:
                if(m_isHazardFishCompleted)
                    AchievementSystem.Instance.AddAchievement(AchievementType.COLLECTION_HAZARD, 1, 1);
                break;
            case GameMap.FROZEN:
                if(m_isFrozenFishCompleted)
                    AchievementSystem.Instance.AddAchievement(AchievementType.COLLECTION_FROZEN, 1, 1);
                break;
            case GameMap.BLUEHOLE:
                if(m_isBlueholeFishCompleted)
                    AchievementSystem.Instance.AddAchievement(AchievementType.COLLECTION_BLUEHOLE, 1, 1);
                break;
        }
    }
    #endregion
    /// END OF COLLECTION
}
