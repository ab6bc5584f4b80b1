/*
 * Tests the game's start-up, saving and scene changes by driving the engine loop through
 * PlayerLoop, with the game booted through the GameTest base. A restart is PlayerLoop.Reset
 * followed by another Boot, so only what was written to the PlayerPrefs string under SAVE_KEY
 * survives it. SavedData and WriteSave read and rewrite that string as a JSON dictionary of named
 * parts, which lets a test remove or corrupt single parts between boots. Tests that wait on scene
 * names use RunUntilScene and Application.loadedLevelName, after the constructor has called
 * UseScenes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The boot (GameSystem.Awake's chain), the save, the splash, the scene changes, the data reset and the version check.
public class BootTests : GameTest
{
	/// <summary>
	/// PlayerPrefs key that holds the whole save as one JSON object of named parts, each part a
	/// string of its own.
	/// </summary>
	const string SAVE_KEY = "MFSD";

	public BootTests()
	{
		UseScenes();
	}

	/// <summary>
	/// Falls back to "{}" when no save exists, so the result is an empty dictionary rather than
	/// null and callers can index or remove entries straight away.
	/// </summary>
	static Dictionary<string, string> SavedData()
	{
		return JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayerPrefs.GetString(SAVE_KEY, "{}"));
	}

	/// <summary>
	/// Overwrites the entire save, so only the parts still in data remain for the next boot to
	/// read.
	/// </summary>
	static void WriteSave(Dictionary<string, string> data)
	{
		PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(data));
	}

	[Fact]
	public void Boot_LoadsTheDataAndMakesANewPlayer()
	{
		Boot();

		Assert.Equal(9, MonoSingleton<ShopSystem>.Instance.WeaponShopItemDatas.Length);
		Assert.NotEmpty(FishManager.Instance.getZoneFishData(GameMap.CORALBAY));
		Assert.All(GameDataManager.TutorialDataList, step => Assert.False(step.m_isDone));
		Assert.Equal(1, GameDataManager.PlayerLevel);
		Assert.Equal(2000, GameDataManager.GoldEarnBank);
		Assert.Equal(5, GameDataManager.GemEarnBank);
		Assert.Equal(5, GameDataManager.PlayerGameLife.NumberOfLife);
		Assert.Equal(LIFE_DEDAULT_CAP, GameDataManager.PlayerGameLife.MaxNumberOfLife);
		// Only Coral Bay starts unlocked; the other three maps must all still be locked for a new
		// player.
		Assert.Equal(GameMapLevel.UNLOCKED, GameDataManager.getMapLevel(GameMap.CORALBAY));
		Assert.All(new[] { GameMap.HAZARD, GameMap.FROZEN, GameMap.BLUEHOLE },
			map => Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(map)));
	}

	[Fact]
	public void Boot_OfANewGameSystem_WhileTheShopDataStaysLoaded_EndsWithTheDataLoaded()
	{
		// Object.Destroy takes effect at the end of the frame, so one step is run before the
		// second Boot creates its own GameSystem.
		UnityEngine.Object.Destroy(Boot().gameObject);
		PlayerLoop.Step(1f / 60f);

		// The comparison sits inside Assert.True so Unity's overloaded == on objects applies; the
		// second boot must have become the live Instance.
		Assert.True(Boot() == GameSystem.Instance);
		Assert.Equal(9, MonoSingleton<ShopSystem>.Instance.WeaponShopItemDatas.Length);
	}

	[Fact]
	public void Save_IsAllBackAfterARestart_FromTheLocalCopy()
	{
		GameSystem gs = Boot();
		// A new player starts with 2000 gold, so adding 500 gives the 2500 asserted after the
		// restart.
		GameDataManager.addGold(500);
		GameDataManager.PlayerLevelExperience = 1234.5f;
		gs.SetMineSpriteLevel(PowerType.SAW, PowerLevel.LEVEL_3);
		GameDataManager.addScoreToMap(GameMap.CORALBAY, 4321, PowerType.SAW);
		// The life timer is kept as the text of a DateTime's ToBinary value, and the restart must
		// give back exactly the same string.
		string timer = new DateTime(2026, 12, 10, 8, 30, 0).ToBinary().ToString();
		GameDataManager.PlayerGameLife.LastTimerRecord = timer;
		// Only what SaveGame writes reaches the next boot, because the reset below keeps
		// PlayerPrefs and nothing else.
		gs.GameSave.SaveGame();

		PlayerLoop.Reset();
		gs = Boot();

		Assert.Equal(2500, GameDataManager.GoldEarnBank);
		Assert.Equal(1234.5f, GameDataManager.PlayerLevelExperience);
		Assert.Equal(PowerLevel.LEVEL_3, gs.GetMineSpriteLevelByPowerType(PowerType.SAW));
		Assert.Equal(4321, GameDataManager.GameMapDataList.Find(m => m.MapId == GameMap.CORALBAY).getHighestScore());
		Assert.Equal(timer, GameDataManager.PlayerGameLife.LastTimerRecord);
	}

	[Fact]
	public void Save_WithAMissingKeyAndACorruptPart_LoadsTheRestAndKeepsTheDefaults()
	{
		GameSystem gs = Boot();
		GameDataManager.addGold(500);
		gs.SetMineSpriteLevel(PowerType.SAW, PowerLevel.LEVEL_3);
		GameDataManager.setGameMapLevel(GameMap.HAZARD, GameMapLevel.UNLOCKED);
		gs.GameSave.SaveGame();
		Dictionary<string, string> data = SavedData();
		// Drops one part and replaces the map part with text that cannot be parsed; the boot must
		// skip both and still read every other part.
		data.Remove("WMSD");
		data["GMAPSD"] = "[{ not json";
		WriteSave(data);

		PlayerLoop.Reset();
		gs = Boot();

		// Gold sits in a part left intact, so it loads; the SAW level and the Hazard unlock fall
		// back to their defaults, and Coral Bay keeps its default unlock.
		Assert.Equal(2500, GameDataManager.GoldEarnBank);
		Assert.Equal(PowerLevel.LOCKED, gs.GetMineSpriteLevelByPowerType(PowerType.SAW));
		Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(GameMap.HAZARD));
		Assert.Equal(GameMapLevel.UNLOCKED, GameDataManager.getMapLevel(GameMap.CORALBAY));
	}

	[Fact]
	public void Splash_OnceTheDataIsLoaded_FadesOutAndLoadsTheMenu()
	{
		// Built by hand instead of through Boot, so the splash starts while the GameSystem has not
		// yet loaded its data.
		GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
		SplashScreenControl splash = new GameObject("SplashScreen").AddComponent<SplashScreenControl>();
		splash.m_fadeSprite = splash.gameObject.AddComponent<tk2dSprite>();
		splash.m_waitForGameSystem = true;
		tk2dBaseSprite fade = splash.m_fadeSprite;

		PlayerLoop.Step(1f / 60f);
		Assert.True(fade.color.a < 0.1f);		// fades in
		// After one second the data is loaded and the fade sprite is fully opaque, yet the scene
		// is still the splash until the fade-out runs.
		PlayerLoop.Run(1f);
		Assert.True(gs.m_isDataLoaded);
		Assert.Equal(1f, fade.color.a, 3);
		Assert.Equal("SplashScreen", Application.loadedLevelName);

		// MainMenu's objects are not built here: GameSystem's start of the menu logs their absence
		RunUntilScene("MainMenu");
		// Alpha back at zero means the fade-out ran, and the same GameSystem is still Instance
		// after the scene change.
		Assert.Equal(0f, fade.color.a, 2);
		Assert.True(gs == GameSystem.Instance);
	}

	[Fact]
	public void LoadScene_WithoutATransition_GoesThroughTheLoadingScene()
	{
		GameSystem gs = Boot();

		// gs has no transition set, so the change goes through LoadingScene first.
		gs.LoadScene(GameScene.COLLECTION);
		RunUntilScene("LoadingScene");
		// LoadingScene's content is added only once that scene is up; 0.4 s later the game must
		// still be on LoadingScene before moving on to Collection.
		new GameObject("SceneManager").AddComponent<SceneManager>();
		PlayerLoop.Run(0.4f);
		Assert.Equal("LoadingScene", Application.loadedLevelName);

		RunUntilScene("Collection");
		// Boot ends on the main menu, which therefore becomes PreviousScene.
		Assert.Equal(GameScene.COLLECTION, gs.CurrentScene);
		Assert.Equal(GameScene.MAIN_MENU, gs.PreviousScene);
	}

	[Fact]
	public void LoadScene_WithATransition_CoversTheScreenLoadsTheSceneAndUncoversIt()
	{
		GameSystem gs = Boot();
		AddTransition(gs);

		gs.LoadScene(GameScene.SHOP);
		// One frame after the request the transition's cover object is already active.
		PlayerLoop.Step(1f / 60f);
		Assert.True(gs.m_transition.m_transitionObject.activeSelf);

		RunUntilScene("Shop");
		// Half a second after Shop loads, the cover has been hidden again.
		PlayerLoop.Run(0.5f);
		Assert.False(gs.m_transition.m_transitionObject.activeSelf);
	}

	[Fact]
	public void RequestReset_WipesTheSaveAndBootsAgainToANewPlayer()
	{
		GameSystem gs = Boot();
		GameDataManager.addGold(500);
		GameDataManager.PlayerLevel = 7;
		gs.GameSave.SaveGame();
		AddTransition(gs);

		// The menu object stays inactive until its four UI references are set, so
		// MainMenuControl's Awake only runs on activation and sees them all.
		NewMainCamera();
		GameObject menu = new GameObject("MainMenu");
		menu.SetActive(false);
		MainMenuControl control = menu.AddComponent<MainMenuControl>();
		control.m_boostUITop = new GameObject("BoostTop");
		control.m_boostUIBottom = new GameObject("BoostBottom");
		control.m_mapUITop = new GameObject("MapTop");
		control.m_mapUIBottom = new GameObject("MapBottom");
		menu.SetActive(true);
		tk2dUIItem resetButton = new GameObject("Reset").AddComponent<tk2dUIItem>();
		resetButton.sendMessageTarget = menu;
		// The click sends "RequestReset" to the menu object, the same route a real button press
		// takes.
		resetButton.SendMessageOnClickMethodName = "RequestReset";

		resetButton.SimulateClick();

		// The wipe and the data reset both happen during the click itself, before any frame runs.
		Assert.Equal("", PlayerPrefs.GetString(SAVE_KEY, ""));
		Assert.Equal(1, GameDataManager.PlayerLevel);
		Assert.Equal(2000, GameDataManager.GoldEarnBank);
		// The fresh boot then goes back to the splash scene.
		RunUntilScene("SplashScreen");
		Assert.Equal(GameScene.SPLASHSCREEN, gs.CurrentScene);
	}

	[Fact]
	public void VersionCheck_AfterAnUpdate_MigratesTheOldSaveAndRecordsTheNewVersion()
	{
		GameSystem gs = Boot();
		gs.GameSave.SaveGame();
		Dictionary<string, string> data = SavedData();
		// Marks the save as written by version 0.9.0 and puts in player and upgrade parts with the
		// fields the migration is expected to convert.
		data["GVN"] = "0.9.0";
		data["PSD"] = "{\"PlayerGoldBank\":1234,\"PlayerGemBank\":7,\"PlayerTotalGoldEarn\":99999}";
		data["USD"] = "{\"EngineLevel\":3,\"BurstTankLevel\":2,\"FlashLightLevel\":1,\"BoostLauncherLevel\":2}";
		WriteSave(data);

		PlayerLoop.Reset();
		gs = Boot();
		// Boot only reads the stored version; the migration itself runs on the explicit
		// VersionUpdateCheck call.
		Assert.Equal("0.9.0", gs.GameSave.VersionNumber);
		VersionUpdateSystem.VersionUpdateCheck();

		Assert.Equal(1234, GameDataManager.GoldEarnBank);
		// A stored EngineLevel of 3 is expected to come out as LEVEL_2, and after the check the
		// rewritten save carries the current version and no BoostLauncherLevel field.
		Assert.Equal(PowerLevel.LEVEL_2, GameDataManager.EngineLevel);
		Assert.Equal(DATA_VERSION_NUMBER, SavedData()["GVN"]);
		Assert.DoesNotContain("BoostLauncherLevel", SavedData()["USD"]);
	}
}
