using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using static GlobalDefination;
using FBPrime31Wrapper;

/// <summary>
/// Handle Game Saving here for now
/// </summary>
public class GameSystem : MonoBehaviour 
{
    #region General Field
    [HideInInspector]
    public MainMenuState m_mainMenuState;

    #region Utility / Feature Store Item
    protected PowerType m_powerType = PowerType.SPIKE;
    protected PowerLevel m_powerLevel = PowerLevel.LOCKED;

    // Boost Layer Begin With NONE Andd Followed By 1 Layer At A Time
    protected BoostLayer m_boostType = BoostLayer.NONE;
    protected BoostLayer m_shieldLevel = BoostLayer.NONE;
    protected BoostLayer m_tinyMineLevel = BoostLayer.NONE;
    protected BoostLayer m_mineUltimateLevel = BoostLayer.NONE;
    protected List<KeyValuePair<BoostType,BoostCategory>> m_boostsUnlockQueue;

    protected PowerLevel m_lightAreaLevel = PowerLevel.LOCKED;
    private GameScene m_currentScene = GameScene.MAIN_MENU;
    private GameScene m_previousScene = GameScene.MAIN_MENU;

    //Current System Item Cost ( For After Select Item And Purchase CASE )
    private int m_boostItemCost = 0;
    [HideInInspector]
    public GameMap m_fishMap = GameMap.CORALBAY;
    public CameraTransition m_transition;

    public tk2dSpriteCollectionData[] m_fishZoneDatas;
    public static Action<bool> m_onPause;

    // Gold Bank UI Toolkit
    private static GoldBankToolkit goldBank = null;
    private static GemToolkit gemBank = null;
    private static LifeToolkit lifeToolKit = null;

    [HideInInspector]
    public string m_nextLoadSceneName = string.Empty;

    public bool m_rateUs;
    public bool m_showAds;
    public bool m_chartboostShown;

    public GameMap FishMap { get { return m_fishMap; } }
    public GameScene CurrentScene { get { return m_currentScene; } }
    public GameScene PreviousScene { get { return m_previousScene; } set { m_previousScene = value; } }
    public int BoostItemCost { get { return m_boostItemCost; } set { m_boostItemCost = value; } }

    // Shop
    private static ShopSelectionPage m_shopSelectionPage = ShopSelectionPage.NONE;
    public static ShopSelectionPage ShopSelectionPaging
    {
        get { return m_shopSelectionPage; }
        set { m_shopSelectionPage = value; }
    }

    public static string getPriceIconNameFromType(MissionRewardType _type)
    {
        if (_type == MissionRewardType.GEM)
            return GlobalDefination.UI_GEM_ICON;
        else
            return GlobalDefination.UI_COIN_ICON;
    }

    public static Color getPriceTextColorFromType(MissionRewardType _type)
    {
        if (_type == MissionRewardType.GEM)
            return MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.GEM);
        else
            return MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.NORMAL);
    }

    private GameSaveSystem m_gameSaveSystem;
    public GameSaveSystem GameSave
    {
        get
        {
            if (m_gameSaveSystem == null)
            {
                m_gameSaveSystem = ScriptableObject.CreateInstance <GameSaveSystem>();
                m_gameSaveSystem.Init();
            }

            return m_gameSaveSystem;
        }
    }

    protected static GameSystem instance = null;
    public static GameSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameSystem)) as GameSystem;
                if (instance == null)
                {
                    GameObject gameSystem = Resources.Load(ResourceConfig.GAME_SYSTEM) as GameObject;
                    GameObject gameSystemObject = Instantiate(gameSystem) as GameObject;
                    instance = (gameSystemObject != null) ? gameSystemObject.GetComponent<GameSystem>() : null;
                }
            }
            return instance;
        }
    }

    protected static bool m_isPaused = false;
    protected static bool m_isTimeScalePaused = false;
    public static void setPause(bool _withTime = true)
    {
        m_isPaused = true;
        if (_withTime)
        {
            m_isTimeScalePaused = true;
            Time.timeScale = 0f; 
        }
    }

    public static void setResume(bool _withTime = true)
    {
        m_isPaused = false;
        if (_withTime)
            GameSystem.setTimeScaleResume();
    }

    public static void setTimeScaleResume()
    {
        m_isTimeScalePaused = false;
        Time.timeScale = 1f;
    }

    public static bool IsPaused
    {
        get
        {
            return m_isPaused;
        }
    }

    public bool m_isDataLoaded { private set; get; }
    void Awake()
    {
        useGUILayout = false; // disable this will cause Intergrity or other checking error for iOS.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            Application.targetFrameRate = 60;
            m_currentAppFriendCount = 0;
            Input.multiTouchEnabled = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            m_currentScene = GameScene.MAIN_MENU;
            m_fishMap = GameMap.CORALBAY;
            m_boostsUnlockQueue = new List<KeyValuePair<BoostType, BoostCategory>>();
            m_isDataLoaded = false;
            HOTween.Init(true, true, true);
            StringTable.Init();

            PluginAgent.createInstanceIfNeed();
            PluginAgent.Instance.clearNotification();

            AdmobAgent.createInstanceIfNeed();
            AdmobAgent.Instance.initInterstitial(GlobalDefination.INTERTITIALS_ID);


            CBAgent.createInstanceIfNeed();
            CBAgent.Instance.initChartboost(GlobalDefination.CB_ID, GlobalDefination.CB_SIGN);

            FishManager.Init();
       
            if(!MonoSingleton<AudioManager>.isInstanceReady)
                MonoSingleton<AudioManager>.createInstance();

            // Get From Shop System, Load To Shop Item At First.
            if (!MonoSingleton<ShopSystem>.isInstanceReady)
            {
                MonoSingleton<ShopSystem>.createInstance();
            }

            FBManager.Instance.SetAppId (GlobalDefination.FB_APP_ID);
            FBManager.Instance.InitFB (false);

            if (m_gameSaveSystem == null)
            {
                m_gameSaveSystem = ScriptableObject.CreateInstance <GameSaveSystem>();
                m_gameSaveSystem.Init();
            }

            GameAgent.createInstanceIfNeed();
            GameAgent.Instance.setupClient(true, false, true, 2);
            
            AchievementSystem.Init();
            #if UNITY_ANDROID
            AdColony.Configure(
                              "version:" + GlobalDefination.DATA_VERSION_NUMBER + ", store:google", GlobalDefination.ACAPPID, 
                                 // List all your zones here
                                 GlobalDefination.ACZONEID,
                                 GlobalDefination.ACLIFEZONEID
                              );
            #endif

            GAAgent.createInstanceIfNeed();
            GAAgent.Instance.initialize(GlobalDefination.GA_KEY);

            onStartLoadSound();
        }
        else
        {            
            Destroy (gameObject);
        }
    }

    private void onStartLoadSound()
    {
        MonoSingleton<AudioManager>.Instance.startLoadData( new Action( onSoundLoaded ) );
    }

    private void onSoundLoaded()
    {
        MonoSingleton<ShopSystem>.Instance.startLoadData( new onVoidFunction( onShopLoaded ) );
    }

    private void onShopLoaded()
    {
        // After load all the shop item, re-cacl level.
        GameDataManager.Init();

        // load the tutorial progress id so that we can locate the correct tutorial in tutorial files. Do it after game data load
        TutorialSystem.InitTutorialData(false);

        m_gameSaveSystem.LoadGame(onGameDataLoaded);
    }

    private void onGameDataLoaded()
    {
        m_isDataLoaded = true;
        FishManager.Instance.initOnceDataLoaded();
    }

    private void onEachLevelLoaded()
    {
        switch (Application.loadedLevelName)
        {
            case "MainMenu": MonoSingleton<MainMenuControl>.Instance.StartGame(); break;
        }
    }

    void OnLevelWasLoaded()
    {
        GAAgent.Instance.setScreenName(Application.loadedLevelName);

        if(m_isDataLoaded)
            onEachLevelLoaded();
    }

    public tk2dSpriteCollectionData getFishSpriteCollectionByMap(GameMap _mapId)
    {
        switch (_mapId)
        {
            default:
            case GameMap.CORALBAY:
                return m_fishZoneDatas[0];

            case GameMap.HAZARD:
                return m_fishZoneDatas[1];

            case GameMap.FROZEN:
                return m_fishZoneDatas[2];

            case GameMap.BLUEHOLE:
                return m_fishZoneDatas[3];
        }
    }

    public string getLeaderboardIdentifier(GameMap _mapId)
    {
        // these leaderboard identifier are comming from google.
        switch (_mapId)
        {
            default:
            case GameMap.CORALBAY:      return "YOUR_LEADERBOARD_ID_CORALBAY";
            case GameMap.HAZARD:        return "YOUR_LEADERBOARD_ID_HAZARD";
            case GameMap.FROZEN:        return "YOUR_LEADERBOARD_ID_FROZEN";
            case GameMap.BLUEHOLE:      return "YOUR_LEADERBOARD_ID_BLUEHOLE";
        }
    }
    #endregion
    #endregion

    #region Gameplay Shop Usage
    public PowerType PowerType
    {
        set { m_powerType = value; }
        get { return m_powerType; }
    }

    public PowerLevel PowerLevel
    {
        set { m_powerLevel = value; }
        get { return m_powerLevel; }
    }

    public BoostLayer BoostType
    {
        set { m_boostType = value; }
        get { return m_boostType; }
    }

    public float GetBoostTypeValue
    {
        get
        {
            return getBoostValue(BoostType);
        }
    }

    public float getBoostValue(BoostLayer _level)
    {
        if (_level == BoostLayer.LAYER_1)
            return 150.0f;

        if (_level == BoostLayer.LAYER_2)
            return 300.0f;

        return 0.0f;
    }

    public BoostLayer ShieldLevel
    {
        set { m_shieldLevel = value; }
        get { return m_shieldLevel; }
    }

    public int GetShieldLevelValue
    {
        get
        {
            int shieldValue = 0;
            switch (ShieldLevel)
            {               
                case BoostLayer.LAYER_1: shieldValue = 1; break;
                case BoostLayer.LAYER_2: shieldValue = 2; break;
                default: shieldValue = 0; break;
            }
            return shieldValue;
        }
    }

    public BoostLayer TinyMineLevel
    {
        set { m_tinyMineLevel = value; }
        get { return m_tinyMineLevel; }
    }

    public float GetTinyMineLevelValue
    {
        get
        {
            float mineValue = 0;
            switch (TinyMineLevel)
            {                
                case BoostLayer.LAYER_1: mineValue=7f/10.0f; break;
                case BoostLayer.LAYER_2: mineValue=4f/10.0f; break;
                case BoostLayer.NONE: default: mineValue=1f; break;
            }
            return mineValue;
        }
    }    

    public BoostLayer MineUltimateLevel
    {
        set { m_mineUltimateLevel= value; }
        get { return m_mineUltimateLevel; }
    }

    public float GetMineUltimateLevel
    {
        get
        {
            float ultimateMineValue = 0.0f;
            switch (MineUltimateLevel)
            {              
                case BoostLayer.LAYER_1:ultimateMineValue= 2.5f;break;
                case BoostLayer.LAYER_2: ultimateMineValue = 5f; break;
                case BoostLayer.NONE: default: ultimateMineValue = 0f; break;
            }
            return ultimateMineValue;
        }
    }

    public float GetBurstTankTimerValue
    {
        get
        {
            float timerValue = 0.0f;
            switch (GameDataManager.BurstTankLevel)
            {
                case PowerLevel.LEVEL_1: timerValue = 4.0f; break;
                case PowerLevel.LEVEL_2: timerValue = 6.0f; break;
                case PowerLevel.LEVEL_3: timerValue = 8.0f; break;
                case PowerLevel.LEVEL_4: timerValue = 10.0f; break;
                case PowerLevel.LEVEL_5: timerValue = 12.0f; break;
                case PowerLevel.NONE:
                default: timerValue = 0.0f; break;
            }
            return timerValue;
        }
    }

    public float GetTailLevelValue
    {
        get
        {
            float tailValue = 0.0f;
            switch (GameDataManager.EngineLevel)
            {
                case PowerLevel.LEVEL_1: tailValue = 600; break;
                case PowerLevel.LEVEL_2: tailValue = 900; break;
                case PowerLevel.LEVEL_3: tailValue = 1300; break;
                case PowerLevel.LEVEL_4: tailValue = 1800; break;
                case PowerLevel.LEVEL_5: tailValue = 0; break; // no longer use the engine buff thing
                case PowerLevel.NONE:
                default: tailValue = 400; break;
            }
            return tailValue;
        }
    }

    public float GetLightAreaValue
    {
        get
        {
            float lightArea = 0.0f;
            switch (GameDataManager.FlashLightLevel)
            {
                case PowerLevel.LEVEL_1: lightArea = 60; break;
                case PowerLevel.LEVEL_2: lightArea = 66; break;
                case PowerLevel.LEVEL_3: lightArea = 72; break;
                case PowerLevel.LEVEL_4: lightArea = 78; break;
                case PowerLevel.LEVEL_5: lightArea = 100; break;
                // for NONE and LOCKED is the default
                case PowerLevel.NONE:
                default: lightArea = 50; break;
            }
            return lightArea;
        }
    }

    public void CheckBoostUnlock(BoostType _type, PowerLevel _level)
    {
        switch (_level)
        {
            case PowerLevel.NONE: CheckBoostUnlock(_type, 0); break;
            case PowerLevel.LOCKED: CheckBoostUnlock(_type, -1); break;
            case PowerLevel.LEVEL_1: CheckBoostUnlock(_type, 1); break;
            case PowerLevel.LEVEL_2: CheckBoostUnlock(_type, 2); break;
            case PowerLevel.LEVEL_3: CheckBoostUnlock(_type, 3); break;
            case PowerLevel.LEVEL_4: CheckBoostUnlock(_type, 4); break;
            case PowerLevel.LEVEL_5: CheckBoostUnlock(_type, 5); break;
        }
    }

    public void CheckBoostUnlock(BoostType _type, int _level)
    {
        switch (_type)
        {
            case GlobalDefination.BoostType.SHIELD:
                if (_level == 4) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_1));
                else if (_level == 8) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_2));
                break;

            case GlobalDefination.BoostType.BLASTER:
                if (_level == 1) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_1));
                else if (_level == 3) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_2));
                break;

            case GlobalDefination.BoostType.SPEED_BURST:
                if (_level == 2) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_1));
                else if (_level == 4) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_2));
                break;

            case GlobalDefination.BoostType.TINY_MINE:
                if (_level == 2) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_1));
                else if (_level == 4) addUnlockQueue(new KeyValuePair<BoostType, BoostCategory>(_type, BoostCategory.SELECTED_2));
                break;

        }
    }

    public void addUnlockQueue(KeyValuePair<BoostType, BoostCategory> _pair)
    {        
        m_boostsUnlockQueue.Add(_pair);
    }

    public KeyValuePair<BoostType, BoostCategory>[] getUnlockQueues()
    {
        KeyValuePair<BoostType, BoostCategory>[] arr = m_boostsUnlockQueue.ToArray();
        m_boostsUnlockQueue.Clear();
        return arr;
    }

    public int GetBoostUnlockLevel(BoostType _type, BoostCategory _category)
    {
        switch (_type)
        {
            case GlobalDefination.BoostType.TINY_MINE: 
                if (_category == BoostCategory.SELECTED_1) return 3;
                else if (_category == BoostCategory.SELECTED_2) return 2;
                else break;

            case GlobalDefination.BoostType.BLASTER: 
                if (_category == BoostCategory.SELECTED_1) return 3;
                else if (_category == BoostCategory.SELECTED_2) return 1;
                else break;
            case GlobalDefination.BoostType.SPEED_BURST: 
                if (_category == BoostCategory.SELECTED_1) return 3;
                else if (_category == BoostCategory.SELECTED_2) return 2;
                else break; 

            case GlobalDefination.BoostType.SHIELD: 
                if (_category == BoostCategory.SELECTED_1) return 8;
                else if (_category == BoostCategory.SELECTED_2) return 4;;
                break;
        }
        return -1;
    }

    // Hardcode for now
    public BoostCategory GetShieldLockedCategory()
    {
        int level = GameDataManager.PlayerLevel;
        BoostCategory locked = BoostCategory.NONE;

        if(level>=8)        locked = BoostCategory.NONE;
        else if (level >= 4)locked = BoostCategory.SELECTED_2;
        else                locked = BoostCategory.SELECTED_1;

        return locked;        
    }

    public BoostCategory GetBlasterLockedCategory()
    {
        PowerLevel powerLevel = GameDataManager.BurstTankLevel;
        BoostCategory locked = BoostCategory.NONE;

        switch (powerLevel)
        {
            case PowerLevel.NONE: case PowerLevel.LOCKED:   locked = BoostCategory.SELECTED_1; break; 
            case PowerLevel.LEVEL_1: case PowerLevel.LEVEL_2:locked = BoostCategory.SELECTED_2; break; 
            case PowerLevel.LEVEL_3: case PowerLevel.LEVEL_4: case PowerLevel.LEVEL_5: locked = BoostCategory.NONE; break; 
        }        
        return locked;        
    }

    public BoostCategory GetBoosterLockedCategory()
    {
        PowerLevel powerLevel = GameDataManager.EngineLevel;
        BoostCategory locked = BoostCategory.NONE;

        switch (powerLevel)
        {
            case PowerLevel.NONE:case PowerLevel.LOCKED: case PowerLevel.LEVEL_1: locked = BoostCategory.SELECTED_1; break;
            case PowerLevel.LEVEL_2: locked = BoostCategory.SELECTED_2; break;
            case PowerLevel.LEVEL_3: case PowerLevel.LEVEL_4: case PowerLevel.LEVEL_5: locked = BoostCategory.NONE; break;             
        }
        return locked;
    }

    public BoostCategory GetTinyMineLockedCategory()
    {

        PowerLevel powerLevel = GameDataManager.FlashLightLevel;
        BoostCategory locked = BoostCategory.NONE;

        switch (powerLevel)
        {
            case PowerLevel.NONE: case PowerLevel.LOCKED: case PowerLevel.LEVEL_1: locked = BoostCategory.SELECTED_1; break;
            case PowerLevel.LEVEL_2: locked = BoostCategory.SELECTED_2; break;
            case PowerLevel.LEVEL_3: case PowerLevel.LEVEL_4: case PowerLevel.LEVEL_5: locked = BoostCategory.NONE; break;
        }
        return locked;
    }
    #endregion

    #region Menu Usage
    public MainMenuState MenuState
    {
        set { m_mainMenuState = value; }
        get { return m_mainMenuState; }
    }
    #endregion

    #region Scene Loader
    public IEnumerator DelayCall(float seconds, onVoidFunction func)
    {        
        yield return new WaitForSeconds(seconds);
        func();
    }

    public void LoadScene(GameScene scene, bool overridePreviousScene = true)
    {
        if (overridePreviousScene) m_previousScene = m_currentScene;       
        m_currentScene = scene;
        m_nextLoadSceneName = "";

        switch (scene)
        {
            case GameScene.MAIN_MENU:        m_nextLoadSceneName = "MainMenu"; break;
            case GameScene.SHOP:             m_nextLoadSceneName = "Shop"; break;
            case GameScene.LOADING:          m_nextLoadSceneName = "LoadingScene"; break;

            case (GameScene.HAZARD):         m_nextLoadSceneName = "InGameZone_Hazard"; break;
            case (GameScene.FROZEN):         m_nextLoadSceneName = "InGameZone_Frozen"; break;
            case (GameScene.CORALBAY):       m_nextLoadSceneName = "InGameZone_CoralBay"; break;
            case (GameScene.BLUEHOLE) :      m_nextLoadSceneName = "InGameZone_BlueHole"; break;
            case (GameScene.COLLECTION) :    m_nextLoadSceneName = "Collection"; break;
            case (GameScene.SPLASHSCREEN):   m_nextLoadSceneName = "SplashScreen"; break;
            case (GameScene.CREDIT):         m_nextLoadSceneName = "Credit"; break;
            default:                         m_nextLoadSceneName = "MainMenu"; break;
        }
        if (m_transition == null)
        {
            Application.LoadLevel ( SceneManager.LOADING_SCENE );
        }
        else
        {
            m_transition.BeginLoad();
        }
    }

    public string GetMineSpriteNameByPowerType(PowerType m_powerType)
    {
        string mineSpriteName = string.Empty;
        switch (m_powerType)
        {
            case PowerType.SPIKE:               mineSpriteName = "mine_01";break;
            case PowerType.SPIN_BLADE:          mineSpriteName = "mine_02";break;
            case PowerType.SIDE_BLADE:          mineSpriteName = "mine_04";break;
            case PowerType.ROLLING_GUN:         mineSpriteName = "mine_06";break;
            case PowerType.ROCKET_LAUNCHER:     mineSpriteName = "mine_07";break;
            case PowerType.EXPLODER:            mineSpriteName = "mine_03";break;
            case PowerType.NINJA_DART:          mineSpriteName = "mine_08";break;
            case PowerType.WING_BOOM:           mineSpriteName = "mine_09";break;
            case PowerType.SAW:                 mineSpriteName = "mine_05";break;
            case PowerType.NONE:                mineSpriteName = "mine_00";break;
            default:                            mineSpriteName = "mine_01";break;
        }
        return mineSpriteName; 
    }

    public string GetTailSpriteNameByPowerLevel(PowerLevel level)
    {
        string tailSpriteName = string.Empty;
        switch (level)
        {
            case PowerLevel.LEVEL_1: tailSpriteName = "tail_03"; break;
            case PowerLevel.LEVEL_2: tailSpriteName = "tail_04"; break;
            case PowerLevel.LEVEL_3: tailSpriteName = "tail_05"; break;
            case PowerLevel.LEVEL_4: tailSpriteName = "tail_06"; break;
            case PowerLevel.LEVEL_5: tailSpriteName = "tail_07"; break;
            case PowerLevel.NONE: default: tailSpriteName = "tail_02"; break;
        }
        return tailSpriteName;
    }

    public string GetTorpedoSpriteNameByPowerType(PowerType m_powerType)
    {
        string torpedoSpriteName = string.Empty;
        switch (m_powerType)
        {
            case PowerType.SPIKE:               torpedoSpriteName = ("torpedo_01"); break;
            case PowerType.SPIN_BLADE:          torpedoSpriteName = ("torpedo_02"); break;
            case PowerType.SIDE_BLADE:          torpedoSpriteName = ("torpedo_04"); break;
            case PowerType.ROLLING_GUN:         torpedoSpriteName = ("torpedo_06"); break;
            case PowerType.ROCKET_LAUNCHER:     torpedoSpriteName = ("torpedo_07"); break;
            case PowerType.EXPLODER:            torpedoSpriteName = ("torpedo_03"); break;
            case PowerType.NINJA_DART:          torpedoSpriteName = ("torpedo_08"); break;
            case PowerType.WING_BOOM:           torpedoSpriteName = ("torpedo_09"); break;
            case PowerType.SAW:                 torpedoSpriteName = ("torpedo_05"); break;
            case PowerType.NONE:                torpedoSpriteName = ("torpedo_00"); break;
            default:                            torpedoSpriteName = ("torpedo_01"); break;
        }
        return torpedoSpriteName;
    }

    public string GetLamp1(bool isOn)
    {
        string lampOneSprite = string.Empty;
        if (isOn)
        {
            lampOneSprite = "ui_lamp_01_on";
        }
        else
        {
            lampOneSprite = "ui_lamp_01_off";
        }
        return lampOneSprite;
    }    
    #endregion

    #region Shop Item Level Get & Set
    public PowerLevel CheckShopUtlityUnlock(ShopUtility shopUtility)
    {
        PowerLevel level = PowerLevel.LOCKED;
        switch (shopUtility)
        {            
            case ShopUtility.ENGINE: level = GameDataManager.EngineLevel; break;
            case ShopUtility.BURST_TANK: level = GameDataManager.BurstTankLevel; break;
            case ShopUtility.FLASH_LIGHT: level = GameDataManager.FlashLightLevel; break;
            default: break;
        }
        return level;
    }

    public void SetShopUtilityItem(ShopUtility shopItem, PowerLevel level)
    {        
        switch (shopItem)
        {            
            case ShopUtility.ENGINE: CheckBoostUnlock(GlobalDefination.BoostType.SPEED_BURST, level); GameDataManager.EngineLevel = level; break;
            case ShopUtility.BURST_TANK: CheckBoostUnlock(GlobalDefination.BoostType.BLASTER, level); GameDataManager.BurstTankLevel = level; break;
            case ShopUtility.FLASH_LIGHT: CheckBoostUnlock(GlobalDefination.BoostType.TINY_MINE, level); GameDataManager.FlashLightLevel = level; break;
            default:break;
        }
    }

    public PowerLevel CheckMineSpriteUnlock(PowerType m_powerType)
    {
        PowerLevel level = PowerLevel.LOCKED;
        for (int i = 0; i < GameDataManager.MineDataList.Count; i++)
        {
            if (GameDataManager.MineDataList[i].Type == m_powerType)
            {
                level = GameDataManager.MineDataList[i].Level;
                break;
            }
        }
        return level;
    }

    public void SetMineSpriteLevel(PowerType m_powerType, PowerLevel m_powerLevel)
    {
        for (int i = 0; i < GameDataManager.MineDataList.Count; i++)
        {
            if (GameDataManager.MineDataList[i].Type == m_powerType)
            {
                GameDataManager.MineDataList[i].Level = m_powerLevel;
                break;
            }
        }
    }

    public PowerLevel GetMineSpriteLevelByPowerType(PowerType m_powerType)
    {
        PowerLevel level = PowerLevel.LEVEL_1;
        for (int i = 0; i < GameDataManager.MineDataList.Count; i++)
        {
            if (GameDataManager.MineDataList[i].Type == m_powerType)
            {
                level = GameDataManager.MineDataList[i].Level;
                break;
            }
        }
        return level;
    }

    public PowerLevel GetShopUtilityLevel(ShopUtility utility)
    {
        PowerLevel level = PowerLevel.LEVEL_1;
        switch (utility)
        {
            case ShopUtility.BURST_TANK: level = GameDataManager.BurstTankLevel; break;
            case ShopUtility.ENGINE: level = GameDataManager.EngineLevel; break;
            case ShopUtility.FLASH_LIGHT: level = GameDataManager.FlashLightLevel; break;
        }
        return level;
    }

    public int GetBoostCostByBoostTypeLayer(BoostType type, BoostLayer layer)
    {
        // tutorial mode is turn off, so it is fix now. this is the original coding
        int cost = 0;
        switch (type)
        {
            case GlobalDefination.BoostType.BLASTER:
                if (layer == BoostLayer.LAYER_1)        cost = 400;
                else if (layer == BoostLayer.LAYER_2)   cost = 800;   
                break;
            case GlobalDefination.BoostType.SHIELD:
                if (layer == BoostLayer.LAYER_1)        cost = 800;
                else if (layer == BoostLayer.LAYER_2)   cost = 1600;
                break;
            case GlobalDefination.BoostType.SPEED_BURST:
                if (layer == BoostLayer.LAYER_1)        cost = 600;
                else if (layer == BoostLayer.LAYER_2)   cost = 1200;
                break;
            case GlobalDefination.BoostType.TINY_MINE:
                if (layer == BoostLayer.LAYER_1)        cost = 500;
                else if (layer == BoostLayer.LAYER_2)   cost = 1000;
                break;
        }
        return cost;
    }
    #endregion

    #region Game Gold Controller
    public static void AddToBank(MissionRewardType _type, int _amount)
    {
        if (_type == MissionRewardType.GEM)
            AddGemToGemBank(_amount);
        else
            AddGoldToGoldBank(_amount);
    }

    public static void AddGoldToGoldBank(int gold, bool _updateToolkit = true)
    {
        GameDataManager.addGold(gold);
        if (_updateToolkit) UpdateToolkit();
    }

    public static void AddGemToGemBank(int gem, bool _updateToolkit = true)
    {
        GameDataManager.addGem(gem);
        if (_updateToolkit) UpdateToolkit();
    }

    public static bool BuyItemWith(MissionRewardType _type, int amount)
    {
        if (_type == MissionRewardType.COIN)
            return BuyItemWithGameCoin(amount);
        else
            return BuyItemWithGameGem(amount);
    }

    public static bool BuyItemWithGameGem(int gem, bool _secondType= false)
    {
        bool isSuccessPurchase = false ;
        if (GameDataManager.isEnoughGem(gem))
        {
            GameDataManager.addGem(-gem);
            isSuccessPurchase = true;
        }
        else
        {
            PopUpNoEnough p = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.BUY_GEM, PopInsertType.IMMEDIATE, PopUpMethod.MOVE_TOP_CENTER) as PopUpNoEnough;
            if (_secondType)
                p.m_consumableType[0] = ShopPremiumType.GEM_PACK_1;
        }
        UpdateToolkit();
        return isSuccessPurchase;
    }

    public static bool BuyItemWithGameCoin(int coin)
    {
        bool isSuccessPurchase = false ;
        if (GameDataManager.isEnoughGold(coin))
        {
            GameDataManager.addGold(-coin);
            isSuccessPurchase = true;
        }
        else
        {
            PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.BUY_COIN, PopInsertType.IMMEDIATE, PopUpMethod.MOVE_TOP_CENTER);
        }
        UpdateToolkit();
        return isSuccessPurchase;
    }
    
    public static bool isBankEnough(MissionRewardType _type, int _amount)
    {
        if (_type == MissionRewardType.COIN)
            return GameDataManager.isEnoughGold(_amount);
        else
            return GameDataManager.isEnoughGem(_amount);
    }
   

    public static GoldBankToolkit GoldBank
    {
        get
        {
            if (goldBank == null)
            {
                GameObject goldToolkitGameObject = GameObject.FindGameObjectWithTag("GoldUIToolkit");
                if (goldToolkitGameObject != null)
                {
                    goldBank = goldToolkitGameObject.GetComponent<GoldBankToolkit>();
                }
            }
            return goldBank;
        }
    }

    public static GemToolkit GemBank
    {
        get
        {
            if (gemBank == null)
            {
                GameObject gemToolkitGameObject = GameObject.FindGameObjectWithTag("GemUIToolkit");
                if (gemToolkitGameObject != null)
                {
                    gemBank = gemToolkitGameObject.GetComponent<GemToolkit>();
                }
            }
            return gemBank;
        }
    }

    public static LifeToolkit LifeBank
    {
        get
        {
            if (lifeToolKit == null)
            {
                GameObject lifeToolkitGameObject = GameObject.FindGameObjectWithTag("LifeUIToolkit");
                if (lifeToolkitGameObject != null)
                {
                    lifeToolKit = lifeToolkitGameObject.GetComponent<LifeToolkit>();
                }
            }
            return lifeToolKit;
        }
    }

    public static void UpdateToolkit()
    {
        if (GoldBank != null)
            GoldBank.UpdateGoldBank();

        if (GemBank != null)
            GemBank.UpdateText();

       
    }

    public static void upgradeLifeCap()
    {
        if (LifeBank != null)
        {
            LifeBank.upgradeLifeMaxCap();
        }
        else
        {
            GameDataManager.PlayerGameLife.MaxNumberOfLife = GlobalDefination.LIFE_MAX_CAP;

            GameDataManager.PlayerGameLife.NumberOfLife = GlobalDefination.LIFE_MAX_CAP;
            GameDataManager.PlayerGameLife.LastTimerRecord = System.DateTime.UtcNow.ToBinary().ToString();
        }
    }

    public static void doubleCoinPurchased()
    {
        GameDataManager.PremiumDoubleCoin = PremiumRewardDoubleCoin.DOUBLE;
    }

    #endregion

    #region Common Back Button Listener
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameSystem.Instance.m_transition != null && GameSystem.Instance.m_transition.m_transitionObject.activeSelf)
            {
                return;
            }
            
            if (Application.loadedLevelName == "Collection")
            {
                MonoSingleton<CollectionManager>.Instance.Home();
            }
            else if (Application.loadedLevelName == "Credit")
            {
                MonoSingleton<CreditManager>.Instance.Home();
            }
            else if (Application.loadedLevelName == "Shop")
            {
                if (PopupSystem.Instance.HasAnyPopAppear())
                    PopupSystem.Instance.CloseFirstPopUp();
                else
                    MonoSingleton<ShopUIManager>.Instance.Home();
            }
            else if (Application.loadedLevelName == "MainMenu")
            {
                if (PopupSystem.Instance.HasAnyPopAppear())
                    PopupSystem.Instance.CloseFirstPopUp();
                else if (MissionPopupSystem.Instance.HasAnyPopAppear())
                    MissionPopupSystem.Instance.CloseFirstPopUp();
                else
                    MonoSingleton<MainMenuControl>.Instance.onBackButton();
            }
            else if (Application.loadedLevelName == "InGameZone_CoralBay" ||
                     Application.loadedLevelName == "InGameZone_Hazard" ||
                     Application.loadedLevelName == "InGameZone_Frozen" ||
                     Application.loadedLevelName == "InGameZone_BlueHole")
            {
                if (Singleton<TutorialSystem>.Instance != null && Singleton<TutorialSystem>.Instance.m_isTutorialRunning)
                {
                    Singleton<TutorialSystem>.Instance.OnTouchInputReceiver();
                }
                else
                {
                    Singleton<PlayerControlSystem>.Instance.onBackButton();
                }
            }
        }
    }
    #endregion

    #region Map
    public GameMap GetCurrentFishMap()
    {
        return Instance.m_fishMap;
    }
    #endregion

    public int GetRewardByPlayerLevel(int level)
    {
        return level * GlobalDefination.PLAYER_RANKUP_REWARD;
    }

    public PowerType[] CheckPowerTypeUnlockByLevelRange(int fromLevel, int toLevel)
    {
        List<PowerType> r = new List<PowerType>();
        ShopWeaponData[] weapons = MonoSingleton<ShopSystem>.Instance.WeaponShopItemDatas;
        
        for(int i=0; i<weapons.Length; ++i)
        {
            if (weapons[i].level > fromLevel &&  weapons[i].level <= toLevel)
            {
                PowerLevel currMineLevel = GameSystem.Instance.GetMineSpriteLevelByPowerType(weapons[i].type);
                if (currMineLevel == PowerLevel.NONE || currMineLevel == PowerLevel.LOCKED)
                {
                    r.Add(weapons[i].type);
                }
            }
        }
        return r.ToArray();
    }

    public ShopUtility[] CheckShopUtilityTypeUnlockByLevelRange(int fromLevel, int toLevel)
    {
        List<ShopUtility> r = new List<ShopUtility>();
        ShopUtilityData[] datas = MonoSingleton<ShopSystem>.Instance.UtilityShopItemDatas;

        for (int i = 0; i < datas.Length; ++i)
        {
            if (datas[i].level > fromLevel && datas[i].level <= toLevel)
            {
                PowerLevel currUtilityLevel = GameSystem.Instance.GetShopUtilityLevel(datas[i].type);
                if (currUtilityLevel == PowerLevel.NONE || currUtilityLevel == PowerLevel.LOCKED)
                {
                    r.Add(datas[i].type);
                }
            }
        }
        return r.ToArray();
    }
    public GameMap[] CheckGameMapTypeUnlockByLevelRange(int fromLevel, int toLevel)
    {
        List<GameMap> r = new List<GameMap>();
        ShopMapData[] datas = MonoSingleton<ShopSystem>.Instance.MapShopItemDatas;

        for (int i = 0; i < datas.Length; ++i)
        {
            if (datas[i].level > fromLevel && datas[i].level <= toLevel && GameDataManager.getMapLevel( datas[i].type ) == GameMapLevel.LOCKED)
            {               
                r.Add(datas[i].type);
            }
        }
        return r.ToArray();
    }

    #region Mission (including reward)
    public bool IsDailyMissionOpened { get { return m_isDailyMissionOpened; } set { m_isDailyMissionOpened = value; } }
    protected bool m_isDailyMissionOpened = false;

    public bool IsDailyMissionUnlocked()
    {
        return GameDataManager.PlayerLevel > 1;
    }

    private int[] RandomMissionRewardProbability(int numberOfReward, int[] prob)
    {
        List<int> rewardIndexList = new List<int>();
        int[] clone = prob.Clone() as int[];
        for (int i = 0; i < numberOfReward; ++i)
        {
            int rndIndex = Util.Choose(clone);
            for (int j = 0; j < prob.Length; ++j)
            {
                if (prob[j] == clone[rndIndex])
                {
                    rewardIndexList.Add(j);
                    break;
                }
            }
            Util.RemoveAt(ref clone, rndIndex);
        }
        return rewardIndexList.ToArray();
    }

    public MissionRewardData[] GetMissionRewardProbability(int numberOfReward, GameMap map, FishRarity rarity)
    {
        int tempIndex = 0;
        int maxSameResource = 3;
        int maxResourceType = 3;
        List<MissionRewardData> reward = new List<MissionRewardData>();

        int[] weightProbability = null;
        int[] coinWeightProbability = null;
        int[] gemWeightProbability = null;

        int[] coinProbability = null;
        int[] gemProbability = null;

        switch (rarity)
        {
            case FishRarity.COMMON:
                coinWeightProbability =     new int[] { 35, 30, 20, 10, 5 };
                coinProbability =           new int[] { 5000, 7500, 10000, 12500, 15000 };
                break;
            case FishRarity.SPECIAL:
                                            weightProbability = new int[] { 40, 60, 0 };
                print(map);
                switch (map)
                {
                    case GameMap.CORALBAY:      gemWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                gemProbability = new int[] { 2, 3, 5, 7, 9 };
                                                coinWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                coinProbability = new int[] { 4000, 6000, 10000, 14000, 18000 }; 
                                                break;
                    
                    case GameMap.HAZARD:        gemWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                gemProbability = new int[] { 3, 5, 7, 9, 11 };
                                                coinWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                coinProbability = new int[] { 6000, 10000, 14000, 18000, 22000 };
                                                break;
                    
                    case GameMap.FROZEN:        gemWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                gemProbability = new int[] { 3, 6, 9, 12, 15 };
                                                coinWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                coinProbability = new int[] { 6000, 12000, 18000, 24000, 30000 };
                                                break;

                    case GameMap.BLUEHOLE:      gemWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                gemProbability = new int[] { 4, 8, 12, 16, 20 };
                                                coinWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                                coinProbability = new int[] { 8000, 16000, 24000, 32000, 40000 };
                                                break;

                }
                break;
            case FishRarity.RARE: case FishRarity.UNIQUE:
                                            weightProbability = new int[] { 40, 60, 0 };
                                            gemWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                            gemProbability = new int[] { 2, 3, 5, 7, 9 };
                                            coinWeightProbability = new int[] { 30, 25, 20, 15, 10 };
                                            coinProbability = new int[] { 4000, 6000, 10000, 14000, 18000 };
                                            break;
        }

        switch (rarity)
        {
            case FishRarity.COMMON:
                for (int i = 0; i < numberOfReward; ++i)
                {
                    tempIndex = Util.Choose(coinWeightProbability);
                    reward.Add(new MissionRewardData(MissionRewardType.COIN, coinProbability[tempIndex]));
                    Util.RemoveAt(ref coinWeightProbability, tempIndex);
                    Util.RemoveAt(ref coinProbability, tempIndex);
                }
                break;

            case FishRarity.RARE: case FishRarity.UNIQUE: case FishRarity.SPECIAL:
                List<MissionRewardType> tempList = new List<MissionRewardType>();

                for (int i = 0; i < numberOfReward; ++i)
                {
                    int randomIndex = Util.Choose(weightProbability);
                    int numOfSameResource = 0;

                    bool isModified = false;
                    for (int j = 0; j < maxResourceType; j++)
                    {
                        numOfSameResource = 0;
                        foreach (MissionRewardType element in tempList)
                        {
                            if ((int)element == j)
                            {
                                ++numOfSameResource;
                                if (numOfSameResource >= maxSameResource)
                                {
                                    weightProbability[j] = 0;
                                    isModified = true;
                                }
                            }
                        }
                    }

                    if (isModified)
                    {
                        randomIndex = Util.Choose(weightProbability);
                    }

                    tempList.Add((MissionRewardType)randomIndex);

                    switch ((MissionRewardType)randomIndex)
                    {
                        case MissionRewardType.GEM:
                            tempIndex = Util.Choose(gemWeightProbability);
                            reward.Add(new MissionRewardData(MissionRewardType.GEM, gemProbability[tempIndex]));
                            Util.RemoveAt(ref gemWeightProbability, tempIndex);
                            Util.RemoveAt(ref gemProbability, tempIndex);
                            break;
                        case MissionRewardType.COIN:
                            tempIndex = Util.Choose(coinWeightProbability);
                            reward.Add(new MissionRewardData(MissionRewardType.COIN, coinProbability[tempIndex]));
                            Util.RemoveAt(ref coinWeightProbability, tempIndex);
                            Util.RemoveAt(ref coinProbability, tempIndex);
                            break;
                    }
                }

                if (tempList[2] == tempList[1] && tempList[1] == tempList[0])
                {
                    int random = UnityEngine.Random.Range(3, 5);
                    int swapindex = UnityEngine.Random.Range(0, 3);

                    MissionRewardData MRD = reward[swapindex];

                    reward[swapindex] = reward[random];
                    reward[random] = MRD;
                }
                break;
        }

        return reward.ToArray();
    }

    public int GetNumberMissionRewardCardCanOpen(FishRarity rarity)
    {
        int numOfCardCanOpen = 1;

        switch (rarity)
        {
            case FishRarity.RARE: numOfCardCanOpen = 1; break;
            case FishRarity.UNIQUE: numOfCardCanOpen = 2; break;
            case FishRarity.SPECIAL: numOfCardCanOpen = 3; break;
        }
        return numOfCardCanOpen;
    }

    #endregion

    public int m_currentAppFriendCount { get; private set; }
    public Action m_onAppFriendCountQueryDone;
    public void queryAppFriendCount()
    {
        FBManager.OnFBGetAppUserCountCompleted += onQueryAppFriendDone;
        FBManager.Instance.GetAppUserCountFromFriends();
    }

    private void onQueryAppFriendDone(bool _success, int _count)
    {
        FBManager.OnFBGetAppUserCountCompleted -= onQueryAppFriendDone;

        if (_success)
        {
            m_currentAppFriendCount = _count;
            if (m_onAppFriendCountQueryDone != null)
                m_onAppFriendCountQueryDone();
        }        
    }

    public bool CheckIsRecoverFeatureUnlock()
    {
        bool unlocked = true;
        PowerLevel level = GameSystem.Instance.GetShopUtilityLevel(ShopUtility.ENGINE);
        switch (level)
        {
            case PowerLevel.NONE:
            case PowerLevel.LOCKED:
            case PowerLevel.LEVEL_1: unlocked = false; break;
        }
        return unlocked;
    }

    #region Premium Reward Booster
    public float GetPremiumDoubleCoinValue()
    {
        float val = 1.0f;
        switch (GameDataManager.PremiumDoubleCoin)
        {
            case PremiumRewardDoubleCoin.NONE: val = 1; break;
            case PremiumRewardDoubleCoin.DOUBLE: val *= GlobalDefination.DOUBLE_COIN; break;            
        }
        return val;
    }
    public bool IsPlayerUpgradedMaxLifeCap()
    {
        return GameDataManager.PlayerGameLife.MaxNumberOfLife >= GlobalDefination.LIFE_MAX_CAP;
    }
    #endregion


    #region UI Blocking Layer
    GameObject m_uiBlockProcessingLayer;

    public void ShowUIBlockProcessingLayer(bool _show = true)
    {
        if (!_show )
        {
            if (m_uiBlockProcessingLayer != null)
                Destroy(m_uiBlockProcessingLayer);
            return;
        }

        if (m_uiBlockProcessingLayer == null)
        {        
            GameObject uiBlockGameObject = Instantiate(Singleton<PrefabManager>.Instance.m_uiBlockLayer) as GameObject;
            m_uiBlockProcessingLayer = uiBlockGameObject;
            GameObject uiCamera = GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag);
            if (uiCamera != null)
            {
                // Put It To tk2d UI Camera Base
                uiBlockGameObject.transform.parent = uiCamera.transform;

                uiBlockGameObject.transform.localPosition = Vector3.zero;

                uiBlockGameObject.transform.SetLocalZ( 0.5f );
            }
        }
    }
    #endregion

    #region Local Notification Listener
    void OnApplicationPause(bool _pause)
    {
        if (_pause)
        {
            scheduleNotificationTime();
        }
        else
        {
            PluginAgent.Instance.clearNotification();
        }
    }

    public void scheduleNotificationTime()
    {
        if (m_uiBlockProcessingLayer != null)
            return;

        DateTime date = DateTime.Now;
        date = date.AddSeconds(GlobalDefination.NOTIFICATION_WAIT_TIME);

        if (date.Hour > GlobalDefination.NOTIFICATION_POPUP_HOUR){
            date = date.AddDays(1);
        }else if (date.Hour == GlobalDefination.NOTIFICATION_POPUP_HOUR && date.Minute >= GlobalDefination.NOTIFICATION_POPUP_MIN){
            date = date.AddDays(1);
        }


        DateTime newFireDateTime = new DateTime(                        
                        date.Year, 
                        date.Month, 
                        date.Day, 
                        GlobalDefination.NOTIFICATION_POPUP_HOUR, 
                        GlobalDefination.NOTIFICATION_POPUP_MIN, 0);

        PluginAgent.Instance.setNotification(StringTable.GetString(1), StringTable.GetString(76), newFireDateTime, GlobalDefination.NOTIFICATION_KEY, GlobalDefination.NOTIFICATION_NOTIFYID_REWARD);
    }
    #endregion

}
