using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// TutorialSystem, MissionSystem, AchievementSystem and PowerSystem, each through the code that calls them.
public class SystemsTests : GameTest
{
	#region scene helpers

	// The in-game HUD; its burst tank slides in, then asks for the burst tutorial.
	static InGameControl NewHud()
	{
		InGameControl hud = new GameObject("InGameControl").AddComponent<InGameControl>();
		hud.m_seaZoneMeterText = Child(hud.gameObject, "Meter");
		hud.m_seaZoneMeterText.AddComponent<tk2dTextMesh>();
		hud.m_burstBar = Child(hud.gameObject, "BurstBar");
		hud.m_burstBar.AddComponent<tk2dClippedSprite>();
		hud.m_comboMultipler = Child(hud.gameObject, "Combo").AddComponent<ComboSpriteNumber>();
		hud.m_inGameTopUI = Child(hud.gameObject, "TopUI");
		hud.m_burstTank = Child(hud.gameObject, "BurstTank");
		hud.m_fishKillText = Child(hud.gameObject, "FishKill").AddComponent<tk2dTextMesh>();
		hud.m_gameScoreText = Child(hud.gameObject, "Score").AddComponent<tk2dTextMesh>();
		return hud;
	}

	// The tutorial overlay: a panel holding the text and the full-screen touch receiver.
	static TutorialSystem NewTutorialSystem()
	{
		GameObject go = new GameObject("TutorialSystem");
		go.SetActive(false);
		TutorialSystem tutorial = go.AddComponent<TutorialSystem>();
		tutorial.m_tutorialPanel = Child(go, "Panel");
		tutorial.m_tutorialText = Child(tutorial.m_tutorialPanel, "Text").AddComponent<tk2dTextMesh>();
		tutorial.m_touchReceiver = Child(tutorial.m_tutorialPanel, "Touch").AddComponent<tk2dUIItem>();
		go.SetActive(true);
		return tutorial;
	}

	// a new player with a burst tank, the HUD and the tutorial overlay; the burst step done or not
	static TutorialSystem NewBurstTutorialScene(bool burstStepDone)
	{
		TutorialSystem.InitTutorialData(false);
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE, burstStepDone);
		GameDataManager.Reset();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		TutorialSystem tutorial = NewTutorialSystem();
		NewMainCamera();
		NewHud();
		return tutorial;
	}

	static GameObject NewMine(GameObject player, string name)
	{
		GameObject mine = Child(player, name);
		mine.SetActive(false);
		MineSetup setup = mine.AddComponent<MineSetup>();
		GameObject body = Child(mine, "Body");
		body.AddComponent<tk2dSprite>();
		GameObject tail = Child(mine, "Tail");
		tail.AddComponent<tk2dSprite>();
		tail.AddComponent<TailSetup>();
		Set(setup, "m_body", body);
		Set(setup, "m_tail", tail);
		Set(setup, "m_collider", Child(mine, "Collider"));
		Set(setup, "m_bubble", Child(mine, "Bubble"));
		setup.m_burstAnimation = Child(mine, "Burst");
		mine.SetActive(true);
		return mine;
	}

	// The in-game scene's objects PlayerControlSystem's Start needs; m_debug keeps it from throwing at once.
	static PlayerControlSystem NewInGameScene(PowerSystem powers, bool debug)
	{
		NewMainCamera();
		LevelControlManager level = new GameObject("LevelControlManager").AddComponent<LevelControlManager>();
		level.m_burstAllowLimitLine = new GameObject("BurstLimit");
		NewHud();

		GameObject go = new GameObject("Player");
		go.SetActive(false);
		PlayerControlSystem player = go.AddComponent<PlayerControlSystem>();
		player.m_playerChar = Child(go, "Char");
		player.m_mine = NewMine(go, "Mine");
		player.m_torpedo = NewMine(go, "Torpedo");
		player.m_powerContainer = Child(go, "Powers");
		player.m_minePowerContainer = Child(player.m_mine, "Powers");
		player.m_torpedoPowerContainer = Child(player.m_torpedo, "Powers");
		player.m_playerPowerContainer = Child(go, "PlayerPowers");
		player.m_miniObstacleContainer = Child(go, "MiniObstacles");
		player.m_debug = debug;
		go.SetActive(true);
		return player;
	}

	// The Ninja dart reads its level in Start (1-3 darts a volley).
	static GameObject NinjaDartPrefab()
	{
		GameObject prefab = new GameObject("mine_08");
		prefab.SetActive(false);
		NinjaDart ninjaDart = prefab.AddComponent<NinjaDart>();
		ninjaDart.m_spawner = Child(prefab, "Spawner").AddComponent<NinjaDartSpawn>();
		GameObject dart = new GameObject("Dart");
		dart.SetActive(false);
		dart.AddComponent<Dart>();
		ninjaDart.m_spawner.m_prefab = dart;
		return prefab;
	}

	#endregion

	[Fact]
	public void TutorialStepNotDone_PausesThePlay_UntilTheTouch_ThenGoesOn()
	{
		TutorialSystem tutorial = NewBurstTutorialScene(false);

		PlayerLoop.Run(2f);
		Assert.True(tutorial.m_isTutorialRunning);
		Assert.True(tutorial.m_tutorialPanel.activeSelf);
		Assert.True(GameSystem.IsPaused);
		Assert.Equal(0f, Time.timeScale);

		tutorial.m_touchReceiver.SimulateClick();

		Assert.False(GameSystem.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(tutorial.m_tutorialPanel.activeSelf);
		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE));
	}

	[Fact]
	public void TutorialStepDone_GoesOnAtOnce()
	{
		TutorialSystem tutorial = NewBurstTutorialScene(true);
		PlayerLoop.Run(0.5f);
		GameSystem.setPause(false);		// paused without time: only the step's start callback resumes

		PlayerLoop.Run(1.5f);

		Assert.False(tutorial.m_isTutorialRunning);
		Assert.False(GameSystem.IsPaused);
	}

	[Fact]
	public void RareMission_IsDoneAtTheEndOfARunWithEnoughKills_ThenStartsAgain()
	{
		GameSystem gs = Boot();
		gs.m_fishZoneDatas = new tk2dSpriteCollectionData[4];
		GameObject missionPopups = new GameObject("MissionPopupSystem");
		MissionPopupSystem popups = missionPopups.AddComponent<MissionPopupSystem>();
		GameObject window = new GameObject("MissionFishKill");
		window.SetActive(false);
		popups.m_missionFishKill = window.AddComponent<MissionFishKill>();
		popups.m_missionFishKill.m_popMain = Child(window, "Main");
		popups.m_missionFishKill.m_popBlackBg = Child(window, "Black").AddComponent<tk2dSprite>();
		popups.m_missionFishKill.m_doneButton = Child(window, "Done");
		popups.m_missionFishKill.m_tagSprite = Child(window, "Tag").AddComponent<tk2dSprite>();
		popups.m_missionFishKill.m_tagText = Child(window, "TagText").AddComponent<tk2dTextMesh>();
		popups.m_missionFishKill.m_fishCards = new MissionFishCard[0];
		popups.m_missionFishKill.m_drawers = new MissionDrawerController[0];
		PlayerGameInfoUI info = new GameObject("PlayerGameInfoUI").AddComponent<PlayerGameInfoUI>();
		info.m_main = Child(info.gameObject, "Main");
		info.m_mainBG = Child(info.gameObject, "MainBG");
		info.m_gemUI = Child(info.gameObject, "Gem").AddComponent<tk2dUIItem>().transform;
		info.m_coinUI = Child(info.gameObject, "Coin").AddComponent<tk2dUIItem>().transform;
		PlayerControlSystem player = NewInGameScene(new GameObject("PowerSystem").AddComponent<PowerSystem>(), true);
		PlayerLoop.Step(1f / 60f);

		FishMissionRecord rare = GameDataManager.Mission.CoralBayMission.Find(m => m.m_rarity == FishRarity.RARE);
		Assert.NotEmpty(rare.m_fishName);
		for (int i = 0; i < rare.m_fishName.Length; i++)
			for (int kill = 0; kill < rare.m_killAmount[i]; kill++)
				GameDataManager.DataCurrentGame.AddFishListMissionDataCurrentGame(FishManager.Instance.getFishDataFrom(GameMap.CORALBAY, rare.m_fishName[i]));
		Assert.False(GameDataManager.Mission.GetIsMissionDone(GameMap.CORALBAY, FishRarity.RARE));

		Set(player, "m_isFinishAnimation", true);		// the catch on the boat is over: the run ends
		PlayerLoop.Run(1f);

		Assert.Equal(1, GameDataManager.MissionCount);
		Assert.True(MissionPopupSystem.Instance.HasAnyPopAppear());
		FishMissionRecord next = GameDataManager.Mission.CoralBayMission.Find(m => m.m_rarity == FishRarity.RARE);
		Assert.NotSame(rare, next);
		Assert.All(next.m_killCount, count => Assert.Equal(0, count));
		Assert.False(GameDataManager.Mission.GetIsMissionDone(GameMap.CORALBAY, FishRarity.RARE));
	}

	[Fact]
	public void Achievements_SurviveASaveAndALoad_AndAreReportedOnce()
	{
		GameSystem gs = Boot();
		List<string> reported = new List<string>();
		GameAgent.Instance.m_achievementCallback += (success, id) => reported.Add(id);
		AchievementSystem.Instance.AddAchievement(AchievementType.GAME_COUNT, 1, 10);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_GAME_COUNT_1" }, reported);
		gs.GameSave.SaveGame();

		PlayerLoop.Reset();
		Boot();

		AchievementSaveData saved = System.Array.Find(AchievementSystem.Instance.getSaveData(), a => a.m_type == AchievementType.GAME_COUNT);
		Assert.Equal(10, saved.m_count);
		reported.Clear();
		GameAgent.Instance.m_achievementCallback += (success, id) => reported.Add(id);
		AchievementSystem.Instance.AddAchievement(AchievementType.GAME_COUNT, 1, 10);
		Assert.Empty(reported);
	}

	[Fact]
	public void PlayerStart_WithAWeaponChosen_MakesItWithItsSavedLevelBeforeItsStart()
	{
		GameSystem gs = Boot();
		gs.SetMineSpriteLevel(PowerType.NINJA_DART, PowerLevel.LEVEL_5);
		gs.PowerType = PowerType.NINJA_DART;
		PowerSystem powers = new GameObject("PowerSystem").AddComponent<PowerSystem>();
		powers.m_ninjaDart = NinjaDartPrefab();

		PlayerControlSystem player = NewInGameScene(powers, true);
		PlayerLoop.Step(1f / 60f);
		PlayerLoop.Step(1f / 60f);

		Assert.Equal(1, player.m_powerContainer.transform.childCount);
		NinjaDart weapon = player.m_powerContainer.transform.GetChild(0).GetComponent<NinjaDart>();
		Assert.Equal(PowerLevel.LEVEL_5, weapon.GetPowerLevel);
		Assert.Equal(3, weapon.m_spawner.m_numOfSpike);
	}
}
