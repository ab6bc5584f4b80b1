/*
 * Keeps every save section as a JSON string in one dictionary keyed by short constants, and
 * persists the whole dictionary as a single JSON string both in PlayerPrefs and in cloud slot 1.
 * SaveGame gathers each section from GameDataManager, AchievementSystem and the mission data
 * before serializing. LoadGame asks GameAgent for the cloud copy and, when it answers, keeps the
 * copy with the higher level (or equal level and more experience), writing the winner into
 * PlayerPrefs. LoadLocalData then always reads PlayerPrefs, migrates older section formats and
 * pushes each section back into the game. Init must run first because it creates the dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

public class GameSaveSystem : ScriptableObject
{
    public static string PLAYER_LEVEL_DATA  = "PLD";
    public static string PLAYER_EXP_DATA    = "PED";
    public static string PLAYER_SAVE_DATA   = "PSD";
    public static string WEAPON_MINE_SAVE_DATA = "WMSD";
    public static string UTILITY_SAVE_DATA  = "USD";
    public static string FISH_COLLECTION_SAVE_DATA = "FCSD";
    public static string TUTORIAL_SAVE_DATA = "TSD";

    public static string GAME_MAP_SAVE_DATA = "GMAPSD";
    public static string GAME_MISSION_SAVE_DATA = "GMISSD";
    public static string PLAYER_LIFE_SAVE_DATA = "PLSD";

    public static string GAME_LAST_RECORD_DATA = "GLRD";

    public static string PLAYER_FREE_GOLD = "PFG";

    public static string ACHIEVEMENT_SAVE_DATA = "ASD";

    public static string GAME_VERSION_NUMBER = "GVN";

    /// <summary>
    /// PlayerPrefs key that holds the full serialized dictionary; the cloud copy stores the same
    /// JSON under slot SLOT_ID.
    /// </summary>
    private const string SAVE_DATA          = "MFSD";
    private const int SLOT_ID = 1;


    /// <summary>
    /// Maps each section key to that section's JSON. Init seeds every key with an empty string, and
    /// a successful LoadLocalData replaces the whole dictionary with the stored one.
    /// </summary>
    protected Dictionary<string, string> m_data;

    /// <summary>
    /// Set once LoadLocalData has applied data; OnDataConflicted offers a reload only after this is
    /// true.
    /// </summary>
    protected bool m_dataLoaded;
    /// <summary>
    /// Callback passed to LoadGame; it runs once at the end of LoadLocalData and is then cleared.
    /// </summary>
    protected GlobalDefination.onVoidFunction   m_callback;

    /// <summary>
    /// Must run before any other member, since every one of them indexes m_data. It also clears
    /// m_dataLoaded, so a conflict raises no prompt until data has been loaded again.
    /// </summary>
    public void Init()
    {
        m_data = new Dictionary<string, string>();
        m_data.Add(PLAYER_LEVEL_DATA,   string.Empty);
        m_data.Add(PLAYER_EXP_DATA,     string.Empty);
        m_data.Add(PLAYER_SAVE_DATA,    string.Empty);
        m_data.Add(WEAPON_MINE_SAVE_DATA,    string.Empty);
        m_data.Add(UTILITY_SAVE_DATA,   string.Empty);
        m_data.Add(FISH_COLLECTION_SAVE_DATA, string.Empty);
        m_data.Add(TUTORIAL_SAVE_DATA, string.Empty);
        m_data.Add(GAME_MAP_SAVE_DATA, string.Empty);
        m_data.Add(GAME_MISSION_SAVE_DATA, string.Empty);
        m_data.Add(PLAYER_LIFE_SAVE_DATA, string.Empty);
        m_data.Add(GAME_LAST_RECORD_DATA, string.Empty);
        m_data.Add(GAME_VERSION_NUMBER,   string.Empty);
        m_data.Add(PLAYER_FREE_GOLD,   string.Empty);
        m_data.Add(ACHIEVEMENT_SAVE_DATA,    string.Empty);
        m_dataLoaded = false;
    }




    public void SaveGame()
    {
        // Stamps the current data version, so a later load of this save skips migration.
        m_data[GAME_VERSION_NUMBER] = GlobalDefination.DATA_VERSION_NUMBER;

        // Each Save call rewrites only its own entry in m_data, and all of them must finish before
        // the dictionary is serialized below.
        SavePlayerLevel();
        SavePlayerData();
        SaveWeaponMineData();
        SaveUtilityData();
        SaveFishCollectionData();
        SaveTutorialData();
        SaveGameMapData();
        SaveMissionData();
        SaveGameLastRecordData();
        SavePlayerFreeGold();
        SavePlayerLifeData();
        SaveAchievementData();
        
        // The same JSON goes to PlayerPrefs and to the cloud, so both copies match right after a
        // save.
        string json = JsonMapper.ToJson(m_data);
        PlayerPrefs.SetString(SAVE_DATA, json);

        GameAgent.Instance.saveCloudData(SLOT_ID, json);
    }


    /// <summary>
    /// Loading is asynchronous: the callback runs only after the cloud reply has been handled and
    /// LoadLocalData has applied the chosen copy.
    /// </summary>
    public void LoadGame(GlobalDefination.onVoidFunction callback)
    {

        m_callback = callback;
        GameAgent.Instance.m_onCloudReturn += OnServerDataReturn;
        GameAgent.Instance.loadCloudData(SLOT_ID);
    }

    private void OnServerDataReturn(bool _success, int key, string _data)
    {
        // Unsubscribes first, so one subscription handles only one reply.
        GameAgent.Instance.m_onCloudReturn -= OnServerDataReturn;

        // Every branch ends in LoadLocalData, which reads only PlayerPrefs, so choosing the cloud
        // copy means writing it into PlayerPrefs first.
        if (!_success)
        {
            LoadLocalData();
        }
        else
        {
            if (_data == string.Empty || _data == null)
            {
                LoadLocalData();
            }
            else
            {
                string localData = PlayerPrefs.GetString(SAVE_DATA, string.Empty);
                // With no local copy, for example after RESET_ALL_GAME_DATA cleared PlayerPrefs,
                // the cloud copy is adopted as it is.
                if (localData == null || localData == string.Empty)
                {
                    PlayerPrefs.SetString(SAVE_DATA, _data);
                    LoadLocalData();
                }
                else
                {
                    try
                    {
                        Dictionary<string, string> serverData   = JsonMapper.ToObject<Dictionary<string, string>>(_data);
                        Dictionary<string, string> localDict    = JsonMapper.ToObject<Dictionary<string, string>>(localData);

                        // LEVEL
                        float localExp = float.Parse(localDict[GameSaveSystem.PLAYER_EXP_DATA]);
                        // Both copies store level and experience as strings. A missing key or a
                        // bad number throws and falls through to the catch, which keeps the local
                        // data.
                        int localLevel = int.Parse(localDict[GameSaveSystem.PLAYER_LEVEL_DATA]);
                        int level = int.Parse(serverData[GameSaveSystem.PLAYER_LEVEL_DATA]);

                        float exp = float.Parse(serverData[GameSaveSystem.PLAYER_EXP_DATA]);
                        // The cloud copy wins on a higher level, or on an equal level with more
                        // experience, and a full tie keeps local. For example, cloud level 12 exp
                        // 30 against local level 12 exp 45.5 keeps local, while cloud level 13
                        // replaces it.
                        if (level > localLevel)
                        {
                            PlayerPrefs.SetString(SAVE_DATA, _data);
                            LoadLocalData();
                        }
                        else if (level == localLevel && exp > localExp)
                        {
                            PlayerPrefs.SetString(SAVE_DATA, _data);
                            LoadLocalData();
                        }
                        else
                        {
                            // Most of the case, use local data
                            LoadLocalData();
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("Server and Local Data parsing error! Load Local Data");
                        LoadLocalData();
                    }
                }
            }
        }



    }



    /// <summary>
    /// Chooses among the previous cloud value, the incoming one and the PlayerPrefs copy, and
    /// writes the strongest to both stores only when it beats local. Empty or null inputs count as
    /// level 0 and experience 0, and any parse failure is logged by the catch with nothing written.
    /// </summary>
    private void OnDataConflicted(string _key, string _oldValue, string _newValue)
    {
        try
        {
            string localData        = string.Empty;
            int oldLevel            = 0;
            int newLevel            = 0;
            int localLevel          = 0;
            float oldExp            = 0;
            float newExp            = 0;
            float localExp          = 0;


            // LOCAL
            localData = PlayerPrefs.GetString(SAVE_DATA, string.Empty);
            if (localData != null && localData != string.Empty)
            {
                Dictionary<string, string> localDict    = JsonMapper.ToObject<Dictionary<string, string>>(localData);
                localLevel                              = int.Parse (localDict[GameSaveSystem.PLAYER_LEVEL_DATA]);
                localExp                                = float.Parse(localDict[GameSaveSystem.PLAYER_EXP_DATA]);
            }


            // OLD
            if (_oldValue != null && _oldValue != string.Empty)
            {
                Dictionary<string, string> oldDict      = JsonMapper.ToObject<Dictionary<string, string>>(_oldValue);
                oldLevel                                = int.Parse (oldDict[GameSaveSystem.PLAYER_LEVEL_DATA]);
                oldExp                                  = float.Parse(oldDict[GameSaveSystem.PLAYER_EXP_DATA]);
            }


            // NEW
            if (_newValue != null && _newValue != string.Empty)
            {
                Dictionary<string, string> newDict      = JsonMapper.ToObject<Dictionary<string, string>>(_newValue);
                newLevel                                = int.Parse (newDict[GameSaveSystem.PLAYER_LEVEL_DATA]);
                newExp                                  = float.Parse(newDict[GameSaveSystem.PLAYER_EXP_DATA]);
            }




            // 0 means no copy beats local, 1 means the old value does, and 2 means the new value
            // does. Old and new are ranked against each other first, and only the winner is
            // compared with local. For example, old level 5, new 7, local 6 picks new, while old 8
            // exp 0, new 7, local 8 exp 10 picks nothing.
            int strongerDataFound = 0;

            // Who is stronger ?
            if (oldLevel > newLevel)
            {
                if (oldLevel > localLevel)       {   strongerDataFound = 1;      }
                else if (oldLevel == localLevel && oldExp > localExp)    {   strongerDataFound = 1;      }
                else                            {                               }
            }
            else if (oldLevel == newLevel && oldExp > newExp)
            {
                if (oldLevel > localLevel)       {   strongerDataFound = 1;      }
                else if (oldLevel == localLevel && oldExp > localExp)    {   strongerDataFound = 1;      }
                else                            {                               }
            }
            else
            {
                // Reached when new has the higher level, or ties old on level with at least equal
                // experience, so a full tie between old and new also favours new.
                if (newLevel > localLevel)       {   strongerDataFound = 2;      }
                else if (newLevel == localLevel && newExp > localExp)    {   strongerDataFound = 2;      }
                else                            {                               }
            }



            string savedData = string.Empty;
            if (strongerDataFound == 1)
            {
                Debug.LogWarning("Old Data is found stronger! Use Old Data");
                savedData = _oldValue;
            }
            else if (strongerDataFound == 2)
            {
                Debug.LogWarning("New Data is found stronger! Use New Data");
                savedData = _newValue;
            }
            else
            {
                // Local is at least as strong as either value, so PlayerPrefs and the cloud are
                // left untouched.
                return;
            }




            if (savedData != string.Empty)
            {
                PlayerPrefs.SetString(SAVE_DATA, savedData);
                GameAgent.Instance.saveCloudData(SLOT_ID, savedData);
            }


            // With no completed load there is nothing to rebuild, so the prompt is skipped; any
            // later LoadLocalData reads the copy just written.
            if (!m_dataLoaded)
                return;

            // The dialog texts come from the string table, and confirming runs onLoadNewData to
            // rebuild the session from the new PlayerPrefs copy.
            PluginAgent.Instance.callDialogBox(StringTable.GetString(154), StringTable.GetString(155), StringTable.GetString(130), new Action(onLoadNewData), false);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Closes open popups, resets in-game power and boost state, reinitializes game and tutorial
    /// data, reapplies PlayerPrefs through LoadLocalData, and then restarts from the splash scene.
    /// </summary>
    private void onLoadNewData()
    {
        if (PopupSystem.Instance.HasAnyPopAppear())
        {
            PopupSystem.Instance.TerminateAllPop();
        }

        if (UnlockSystem.Instance.HasAnyPopAppear())
        {
            UnlockSystem.Instance.TerminateAllPop();
        }

        if (MissionPopupSystem.Instance.HasAnyPopAppear())
        {
            MissionPopupSystem.Instance.TerminateAllPop();
        }

        GameSystem.Instance.m_mainMenuState = MainMenuState.MAP;
        GameSystem.Instance.PowerLevel = GlobalDefination.PowerLevel.LEVEL_1;
        GameSystem.Instance.PowerType = GlobalDefination.PowerType.NONE;
        GameSystem.Instance.BoostType = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.ShieldLevel = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.TinyMineLevel = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.MineUltimateLevel = GlobalDefination.BoostLayer.NONE;

        // Reset first, so LoadLocalData applies the saved sections on top of freshly initialized
        // data rather than the previous session's.
        GameDataManager.Init();
        TutorialSystem.reset();
        TutorialSystem.InitTutorialData(false);

        LoadLocalData();
        // Called only after the data has been reloaded, so the fish manager sets up from the newly
        // applied values.
        FishManager.Instance.initOnceDataLoaded();

        MonoSingleton<AudioManager>.Instance.StopBGM(true);
        GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SPLASHSCREEN, true);
        GameSystem.Instance.PreviousScene = GlobalDefination.GameScene.SPLASHSCREEN;
    }

    /// <summary>
    /// Empty PlayerPrefs means a new player: m_data keeps the keys from Init, gets the current
    /// version, and onDataReset sets the starting values. Otherwise the stored dictionary replaces
    /// m_data, is migrated, and each section is applied.
    /// </summary>
    private void LoadLocalData()
    {
        string json = PlayerPrefs.GetString(SAVE_DATA, string.Empty);
        if (json != string.Empty)
        {
            m_data = JsonMapper.ToObject<Dictionary<string, string>>(json);

            // Migration must come before the loaders, because they parse each section in its
            // current format.
            checkVersionDataIntegrity();
            LoadPlayerLevel();
            LoadPlayerData();
            LoadWeaponMineData();
            LoadUtilityData();
            LoadFishCollectionData();
            LoadTutorialData();
            LoadGameMapData();
            LoadMissionData();
            LoadGameLastRecordData();
            LoadPlayerFreeGold();
            LoadPlayerLifeData();
            LoadAchievementData();
        }
        else
        {
            Debug.Log("new Player");
            m_data[GameSaveSystem.GAME_VERSION_NUMBER] = GlobalDefination.DATA_VERSION_NUMBER;
            onDataReset();
        }

        m_dataLoaded = true;

        // The callback fires once and is then cleared, so a later LoadLocalData, such as the one
        // in onLoadNewData, does not run it again.
        if (m_callback != null)
        {
            m_callback();
            m_callback = null;
        }
    }

    /// <summary>
    /// Clears every PlayerPrefs key, not just the save entry, then loads through the normal path
    /// with onDataReset as the callback. If the cloud still has data, it becomes the now-empty
    /// local copy. Either way onDataReset runs after the load, so the fields it sets end at their
    /// starting values.
    /// </summary>
    public void RESET_ALL_GAME_DATA()
    {
        // Clear All Data
        PlayerPrefs.DeleteAll();
        GameDataManager.Init();
        TutorialSystem.InitTutorialData(false);

        // Save 
        LoadGame(onDataReset);
    }

    /// <summary>
    /// Starting values for a new or reset player: level 1, 2000 gold, 5 gems, zero experience and
    /// counts, and full lives at the default cap. It also sets no power, boost or shield, the
    /// engine at NONE, and the other two utilities locked.
    /// </summary>
    private void onDataReset()
    {
        // Player Level
        GameDataManager.PlayerLevel             = 1;
        GameDataManager.initGoldBank(2000);
        GameDataManager.initGemBank(5);
        GameDataManager.PlayerLevelExperience   = 0.0f;
        GameDataManager.MissionCount            = 0;
        GameDataManager.QuestCount              = 0;
        GameDataManager.PremiumDoubleCoin       = GlobalDefination.PremiumRewardDoubleCoin.NONE;

        GameDataManager.PlayerGameLife.MaxNumberOfLife = GlobalDefination.LIFE_DEDAULT_CAP;
        GameDataManager.PlayerGameLife.NumberOfLife = GlobalDefination.LIFE_DEDAULT_CAP;


        // In-Game Data
        GameSystem.Instance.PowerLevel = GlobalDefination.PowerLevel.LEVEL_1;
        GameSystem.Instance.PowerType = GlobalDefination.PowerType.NONE;
        GameSystem.Instance.BoostType = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.ShieldLevel = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.TinyMineLevel = GlobalDefination.BoostLayer.NONE;
        GameSystem.Instance.MineUltimateLevel = GlobalDefination.BoostLayer.NONE;

        TutorialSystem.reset();



        // Utility
        GameDataManager.EngineLevel     = GlobalDefination.PowerLevel.NONE;
        GameDataManager.BurstTankLevel  = GlobalDefination.PowerLevel.LOCKED;
        GameDataManager.FlashLightLevel = GlobalDefination.PowerLevel.LOCKED;
    }
    #region get More Info
    /// <summary>
    /// Version of the data held in m_data. Right after a load this is the stored version, since
    /// migration does not update it; after SaveGame it is the current version.
    /// </summary>
    public string VersionNumber
    {
        get
        {
            return m_data[GAME_VERSION_NUMBER];
        }
    }
    #endregion
    #region Player Level
    protected void SavePlayerLevel()
    {
        m_data[PLAYER_LEVEL_DATA] = GameDataManager.PlayerLevel.ToString();
        // N2 keeps two decimals and the culture's group separators, so 1234.5 becomes "1,234.50"
        // in en-US; the float parsing used on load accepts group separators by default.
        m_data[PLAYER_EXP_DATA]   = GameDataManager.PlayerLevelExperience.ToString("N2");
    }

    protected void LoadPlayerLevel()
    {
        {
            int level = 1;
            // On a parse failure GameDataManager keeps its current level; the local starting value
            // of 1 is never applied.
            if (int.TryParse(m_data[PLAYER_LEVEL_DATA], out level))
            {
                GameDataManager.PlayerLevel = level;
            }
            else
            {
                Debug.LogError("Level Data Load Fail");
            }
        }

        {
            float exp = 0;
            // On a parse failure the current experience is kept, as with the level.
            if (float.TryParse(m_data[PLAYER_EXP_DATA], out exp))
            {
                GameDataManager.PlayerLevelExperience = exp;
            }
            else
            {
                Debug.LogError("EXP Data Load Fail");
            }
        }
    }
    #endregion
    #region Player Data
    protected void SavePlayerData()
    {
        GameData data                   = new GameData();
        data.PlayerGoldBank             = GameDataManager.getGoldBankSaveData();
        data.PlayerGemBank              = GameDataManager.getGemBankSaveData();
        data.PlayerPremiumDoubleCoin    = GameDataManager.PremiumDoubleCoin;
        data.PlayerQuestCount           = GameDataManager.QuestCount;
        data.PlayerMissionCount         = GameDataManager.MissionCount;

        string json                     = JsonMapper.ToJson (data);
        m_data[PLAYER_SAVE_DATA]        = json;
    }
    
    /// <summary>
    /// A null result leaves gold, gems, premium state and counts as they are.
    /// </summary>
    protected void LoadPlayerData()
    {
        string json = m_data[PLAYER_SAVE_DATA];
        GameData data   = JsonMapper.ToObject<GameData>(json);
        try
        {
            if (data != null)
            {
                GameDataManager.initGoldBank(data.PlayerGoldBank);
                GameDataManager.initGemBank(data.PlayerGemBank);
                GameDataManager.PremiumDoubleCoin   = data.PlayerPremiumDoubleCoin;
                GameDataManager.QuestCount          = data.PlayerQuestCount;
                GameDataManager.MissionCount        = data.PlayerMissionCount;
            }
        }
        catch
        {
            Debug.LogError("Load LoadPlayerData Error!!");
        }
    }
    #endregion
    #region free Gold Data

    protected void SavePlayerFreeGold()
    {
        // Serializes the free-gold object as a whole into its section.
        string json = JsonMapper.ToJson(GameDataManager.FreeGoldSaveData);
        m_data[PLAYER_FREE_GOLD] = json;
    }



    protected void LoadPlayerFreeGold()
    {



        try
        {
            string json = m_data[PLAYER_FREE_GOLD];
            // Any deserialization error is caught and logged, which leaves the free-gold state
            // unchanged.
            FreeGoldData data = JsonMapper.ToObject<FreeGoldData>(json);
            if (data != null)
            {
                GameDataManager.setFreeGoldSaveData(data);
            }

            
        }
        catch
        {
            Debug.LogError("Load FreeGoldData Error!!");
        }
    }
    #endregion
    #region  achievement Data

    protected void SaveAchievementData()
    {
        string json = JsonMapper.ToJson(AchievementSystem.Instance.getSaveData());
        m_data[ACHIEVEMENT_SAVE_DATA] = json;
    }


    protected void LoadAchievementData()
    {

        try
        {
            // Written with JsonMapper but read back as an array through Util.readData; a null
            // result leaves achievements as they are.
            AchievementSaveData[] data = Util.readData<AchievementSaveData>(m_data[ACHIEVEMENT_SAVE_DATA]);
            if (data != null)
            {
                AchievementSystem.Instance.setSaveData(data);
            }

        }
        catch
        {
            Debug.LogError("Load AchievementData Error!!");
        }
    }

    #endregion


    #region Mine Data
    protected void SaveWeaponMineData()
    {
        string json = JsonMapper.ToJson(GameDataManager.MineDataList);
        m_data[WEAPON_MINE_SAVE_DATA] = json;
    }

    protected void LoadWeaponMineData()
    {
        try
        {
            string json = m_data[WEAPON_MINE_SAVE_DATA];
            // The whole mine list is replaced, not merged, when parsing succeeds.
            List<MineData> data = JsonMapper.ToObject<List<MineData>>(json);
            if (data != null)
            {
                GameDataManager.MineDataList = data;
            }
        }
        catch
        {
            Debug.LogError("Load LoadPlayerMineData Error!!");
        }
    }
    #endregion
    #region Utility Data
    protected void SaveUtilityData()
    {
        // Copies the three utility levels into a separate object, so only those fields go into the
        // section.
        UtilityData data        = new UtilityData();
        data.EngineLevel        = GameDataManager.EngineLevel;
        data.BurstTankLevel     = GameDataManager.BurstTankLevel;
        data.FlashLightLevel    = GameDataManager.FlashLightLevel;

        string json = JsonMapper.ToJson(data);
        m_data[UTILITY_SAVE_DATA] = json;
    }
    
    protected void LoadUtilityData()
    {
        string json = m_data[UTILITY_SAVE_DATA];
        // A null result leaves the three utility levels unchanged.
        UtilityData data    = JsonMapper.ToObject<UtilityData>(json);
        try
        {
            if (data != null)
            {
                GameDataManager.EngineLevel     = data.EngineLevel;
                GameDataManager.BurstTankLevel  = data.BurstTankLevel;
                GameDataManager.FlashLightLevel = data.FlashLightLevel;
            }
        }
        catch
        {
            Debug.LogError("Load LoadUtilityData Error!!");
        }
    }
    #endregion
    #region  fish Data
    protected void SaveFishCollectionData()
    {

            FishCollectionData data = GameDataManager.getFishKillData();
            string json = JsonMapper.ToJson(data);
            m_data[FISH_COLLECTION_SAVE_DATA] = json;

    }

    protected void LoadFishCollectionData()
    {
        try
        {
            string json = m_data[FISH_COLLECTION_SAVE_DATA];
            // On success the kill data goes through setFishKillData rather than direct assignment.
            FishCollectionData data = JsonMapper.ToObject<FishCollectionData>(json);

            if (data != null)
            {
                GameDataManager.setFishKillData(data);
            }
        }
        catch
        {
            Debug.LogError("Load LoadFishCollectionData Error!!");
        }
    }

    #endregion
    #region tutorial Data


    protected void SaveTutorialData()
    {
        string json = JsonMapper.ToJson(GameDataManager.TutorialDataList);
        m_data[TUTORIAL_SAVE_DATA] = json;
    }

    protected void LoadTutorialData()
    {
        try
        {
            string json = m_data[TUTORIAL_SAVE_DATA];
            // Replaces the tutorial list outright, and an error leaves the current list in place.
            List<TutorialData> data = JsonMapper.ToObject<List<TutorialData>>(json);
            if (data != null)
            {
                GameDataManager.TutorialDataList = data;
            }
        }
        catch
        {
            Debug.LogError("Load LoadTutorialData Error!!");
        }
    }

    #endregion

    #region game map data

    protected void SaveGameMapData()
    {
        string json = JsonMapper.ToJson(GameDataManager.GameMapDataList);
        m_data[GAME_MAP_SAVE_DATA] = json;
    }

    protected void LoadGameMapData()
    {
        try
        {
            string json = m_data[GAME_MAP_SAVE_DATA];
            // The map list goes through setGameMapData; the error message is included in the log.
            List<GameMapData> data = JsonMapper.ToObject<List<GameMapData>>(json);
            if (data != null)
            {
                GameDataManager.setGameMapData(data);
            }
        }
        catch(Exception e)
        {
            Debug.LogError("Load LoadGameMapData Error!! - " + e.Message);
        }
    }

    #endregion

    #region Mission data

    protected void SaveMissionData()
    {
        // The five mission groups are bundled into one object, so they share a single section
        // entry.
        MissionSaveData data = new MissionSaveData();
        data.DailyMissionSave = GameDataManager.Mission.DailyMissionData;
        data.CoralBayMissionSave = GameDataManager.Mission.CoralBayMission;
        data.HazardMissionSave = GameDataManager.Mission.HazardMission;
        data.FrozenMissionSave = GameDataManager.Mission.FrozenMission;
        data.BlueholeMissionSave = GameDataManager.Mission.BlueholeMission;
        

        string json = JsonMapper.ToJson(data);
        m_data[GAME_MISSION_SAVE_DATA] = json;
    }

    protected void LoadMissionData()
    {
        string json = m_data[GAME_MISSION_SAVE_DATA];
        MissionSaveData data = JsonMapper.ToObject<MissionSaveData>(json);

        try
        {
            // Each group is applied only when it is present, so a save without a group keeps the
            // one currently held in memory.
            if (data != null)
            {
                if (data.DailyMissionSave != null)
                {
                    GameDataManager.Mission.DailyMissionData = data.DailyMissionSave;
                }

                if (data.CoralBayMissionSave != null)
                {
                    GameDataManager.Mission.CoralBayMission = data.CoralBayMissionSave;
                }

                if (data.HazardMissionSave != null)
                {
                    GameDataManager.Mission.HazardMission = data.HazardMissionSave;
                }

                if (data.FrozenMissionSave != null)
                {
                    GameDataManager.Mission.FrozenMission = data.FrozenMissionSave;
                }

                if (data.BlueholeMissionSave != null)
                {
                    GameDataManager.Mission.BlueholeMission = data.BlueholeMissionSave;
                }
            }
        }
        catch
        {
            Debug.LogError("Load LoadMissionData Error!!");
        }
    }

    #endregion

    #region player life data
    protected void SavePlayerLifeData()
    {
        string json = JsonMapper.ToJson(GameDataManager.PlayerGameLife);
        m_data[PLAYER_LIFE_SAVE_DATA] = json;
    }

    protected void LoadPlayerLifeData()
    {

        string json = m_data[PLAYER_LIFE_SAVE_DATA];

        PlayerLifeData data = JsonMapper.ToObject<PlayerLifeData>(json);
        try
        {
            if (data != null)
            {
                // The deserialized object itself becomes the live life data.
                GameDataManager.PlayerGameLife = data;
            }
        }
        catch
        {
            Debug.LogError("Load LoadPlayerLifeData Error!!");
        }
    }
    #endregion


    #region game last record data
    protected void SaveGameLastRecordData()
    {
        string json = JsonMapper.ToJson(GameDataManager.LastSaveRecord);
        m_data[GAME_LAST_RECORD_DATA] = json;
    }

    protected void LoadGameLastRecordData()
    {
        string json = m_data[GAME_LAST_RECORD_DATA];

        LastSaveRecordData data = JsonMapper.ToObject<LastSaveRecordData>(json);
        try
        {
            if (data != null)
            {
                GameDataManager.LastSaveRecord = data;
                // Besides storing the record, restores the last map played and the last power type
                // into GameSystem.
                GameSystem.Instance.m_fishMap = GameDataManager.LastSaveRecord.LastGameMapPlayed;
                GameSystem.Instance.PowerType = GameDataManager.LastSaveRecord.LastPowerTypePlayed;
            }
        }
        catch
        {
            Debug.LogError("Load LoadGameLastRecordData Error!!");
        }
    }
    #endregion


    #region  data integrity checking
    /// <summary>
    /// Migrates older section formats in m_data in place. Only "0.9.0" is handled: its utility and
    /// player sections are read with their 0.9.0 types and rewritten in the current shapes. Any
    /// other stored version passes through unchanged, and the version key itself is not changed
    /// here.
    /// </summary>
    protected void checkVersionDataIntegrity()
    {
        if (!m_data[GAME_VERSION_NUMBER].Equals(GlobalDefination.DATA_VERSION_NUMBER))
            {
                Debug.LogWarning(string.Format("Running update version from {0} to {1}",m_data[GAME_VERSION_NUMBER],GlobalDefination.DATA_VERSION_NUMBER));
                switch (m_data[GAME_VERSION_NUMBER])
                {
                    case "0.9.0":
                        {
                            string jsonUtility        = m_data[UTILITY_SAVE_DATA];
                            UtilityDataV090 dataUtility = JsonMapper.ToObject<UtilityDataV090>(jsonUtility);
                            UtilityData newDataUtility = new UtilityData();

                            try
                            {
                                if (dataUtility != null)
                                {
                                    newDataUtility.EngineLevel = dataUtility.EngineLevel;
                                    newDataUtility.BurstTankLevel = dataUtility.BurstTankLevel;
                                    newDataUtility.FlashLightLevel = dataUtility.FlashLightLevel;

                                    // The section is rewritten only when the old utility data
                                    // parsed to a non-null object.
                                    m_data[UTILITY_SAVE_DATA] = JsonMapper.ToJson(newDataUtility);
                                }
                            }
                            catch
                            {
                                Debug.LogError("Load LoadUtilityData Error!!");
                            }


                            string json = m_data[PLAYER_SAVE_DATA];
                            GameDataV090 data   = JsonMapper.ToObject<GameDataV090>(json);
                            GameData newData    = new GameData();

                            try
                            {
                                if (data != null)
                                {
                                    newData.PlayerGoldBank              = data.PlayerGoldBank;
                                    newData.PlayerGemBank               = data.PlayerGemBank;
                                    newData.PlayerPremiumDoubleCoin     = data.PlayerPremiumDoubleCoin;
                                    newData.PlayerQuestCount            = data.PlayerQuestCount;
                                    newData.PlayerMissionCount          = data.PlayerMissionCount;

                                    // The player section is likewise rewritten only when the old
                                    // data parsed to a non-null object.
                                    m_data[PLAYER_SAVE_DATA] = JsonMapper.ToJson(newData);
                                }
                            }
                            catch
                            {
                                Debug.LogError("Load LoadPlayerData Error!!");
                            }

                        }
                    break;
                    default:
                        break;
                }
            }
    }
    #endregion
}
