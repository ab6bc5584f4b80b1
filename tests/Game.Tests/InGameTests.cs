/*
 * Runs an InGameZone scene through the engine's player loop and checks a run end to end: set-up
 * from saved levels and picked boosts, throwing the mine, steering, the dive and its depth limit,
 * bursting, scoring, spawn areas, obstacles, the shield, the revive window, the torpedo, pausing
 * and leaving. Each test first boots a fresh state with InGameScene.Boot, then changes
 * GameDataManager or GameSystem values before the scene is built. It then advances time with Run,
 * RunUntil or single PlayerLoop.Step frames and asserts on the scene's objects and the current
 * game's data. The helpers build on each other: HitWithReviveUnlocked sets the engine level, calls
 * Diving and then places a fish under the mine with FishBelow. WaitForResume is kept apart because
 * the resume countdown needs wall-clock time.
 */
using System.Threading;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The run in an InGameZone scene (J12-J20, J23), each from its real entry point through the player loop.
public class InGameTests : GameTest
{
	[Fact]
	public void SetUp_TakesTheDepthLimitFromTheEngine_TheShieldFromTheBoost_TheWeapon_AndUnlocksTheMap()
	{
		// Boot returns the GameSystem that holds the shield, weapon and map picks; all of them are
		// set before the InGameScene is constructed.
		GameSystem gs = InGameScene.Boot();
		GameDataManager.EngineLevel = PowerLevel.LEVEL_1;
		gs.ShieldLevel = BoostLayer.LAYER_2;
		gs.PowerType = PowerType.SPIKE;
		gs.m_fishMap = GameMap.HAZARD;
		// The map is checked as locked first, so the unlock asserted at the end can only come from
		// the run's set-up.
		Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(GameMap.HAZARD));
		// The callback edits the scene before it starts: the spike power gets a prefab carrying
		// PowerSpike, which the set-up must place once in the player's power container.
		InGameScene scene = new InGameScene(s => {
			s.m_powers.m_spike = s.Prefab("mine_01");
			s.m_powers.m_spike.AddComponent<PowerSpike>();
		});
		scene.Run(0.1f);

		// With the engine at level 1 the burst limit line is expected 600 units below the start
		// height, to 3 decimal places, and active.
		Assert.Equal(LevelControlManager.m_startPosY - 600, scene.m_level.m_burstAllowLimitLine.transform.position.y, 3);
		Assert.True(scene.m_level.m_burstAllowLimitLine.activeSelf);
		// Passing true to GetComponentsInChildren also finds inactive children, so the shield is
		// found whether or not it is showing.
		MineShieldSetup shield = scene.m_player.m_mine.GetComponentsInChildren<MineShieldSetup>(true)[0];
		Assert.Equal("effect_shield_lvl2", shield.m_shield.CurrentSprite.name);
		Assert.Single(scene.m_player.m_powerContainer.GetComponentsInChildren<PowerSpike>(true));
		// The expected body sprite comes from GameSystem's own lookup for SPIKE rather than from a
		// written-out sprite name.
		Assert.Equal(gs.GetMineSpriteNameByPowerType(PowerType.SPIKE), scene.m_player.m_mine.GetComponent<MineSetup>().GetBody.GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.Equal(GameMapLevel.UNLOCKED, GameDataManager.getMapLevel(GameMap.HAZARD));
	}

	[Fact]
	public void FirstTouch_ThrowsTheMine_ItSteersWithinTheBoundaries_DivesAndTurnsIntoTheTorpedoAtTheLimit()
	{
		InGameScene.Boot();
		// Marking the MOBFISH_ENTER_WORLD step as not done makes the run wait for the tutorial's
		// touch instead of throwing at Start.
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.MOBFISH_ENTER_WORLD, false);
		InGameScene scene = new InGameScene();
		scene.Run(1f);
		Assert.Equal(PlayerPlayMode.NONE, scene.m_player.m_playMode);	// the step waits for the touch

		// The tutorial's own receiver takes the first touch; the HUD touch is only tried once the
		// mine is diving.
		scene.m_tutorial.m_touchReceiver.SimulateClick();
		scene.Run(1.2f);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);
		scene.m_touch.SimulateClick();		// a touch once thrown throws nothing more
		scene.Run(0.1f);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);

		// Input.acceleration stands in for the device tilt; x = 1 steers right at full tilt for
		// the next 2 s.
		Input.acceleration = new Vector3(1, 0, 0);
		scene.Run(2f);
		Assert.True(scene.MinePosition.x > 10);
		// The mine's right edge, its centre plus half its width, must stay inside the level's
		// right boundary.
		Assert.True(scene.MinePosition.x + scene.m_player.getWidth / 2 <= scene.m_level.BoundaryRight);
		int depth = GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame;
		Assert.True(depth > 50);
		// The HUD depth uses "N0" formatting (thousands separators, no decimals), followed by the
		// table's string 55.
		Assert.Equal(depth.ToString("N0") + StringTable.GetString(55), scene.m_hud.m_seaZoneMeterText.GetComponent<tk2dTextMesh>().text);

		// No touch is needed to end the dive: it turns to FLOAT by itself at the depth limit.
		// RunUntil returns false if that doesn't happen within 10 s.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.FLOAT, 10f));
		Assert.InRange(GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame, 395, 401);	// Engine NONE: 400 m
		Assert.True(scene.m_player.m_torpedo.activeSelf);
		Assert.False(scene.m_player.m_mine.activeSelf);
	}

	// the mine thrown (the tutorials are done: at Start) and diving
	static InGameScene Diving()
	{
		InGameScene scene = new InGameScene();
		// RunUntil fails the caller's test if the throw doesn't come within 2 s of simulated time.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 2f));
		return scene;
	}

	// the revive unlocked (Engine level 2), the diving mine runs into a fish: the revive window opens
	static InGameScene HitWithReviveUnlocked()
	{
		// Set before Diving builds the scene, so the set-up sees the revive as unlocked; the
		// caller must already have booted.
		GameDataManager.EngineLevel = PowerLevel.LEVEL_2;
		InGameScene scene = Diving();
		// A fish 4 units below the diving mine is reached during the following second, which opens
		// the revive window.
		FishBelow(scene, 4);
		scene.Run(1f);
		return scene;
	}

	static FishCreature FishBelow(InGameScene scene, float distance, int prefab = 0)
	{
		// Spawns the chosen fish prefab (index 0 by default) straight below the mine's current
		// position, at the given distance.
		return scene.Spawn<FishCreature>(scene.m_fishPrefabs[prefab], scene.MinePosition + new Vector3(0, -distance, 0));
	}

	// the ready counter counts 3 s of real time (TimerCountDown reads the clock)
	static bool WaitForResume()
	{
		// Each pass steps one 1/60 s frame and sleeps 15 ms, so at most 400 passes give about 6 s
		// of wall time for the 3 s counter. The result is false if the game is still paused after
		// that.
		for (int i = 0; i < 400 && GameSystem.IsPaused; i++)
		{
			PlayerLoop.Step(1f / 60f);
			Thread.Sleep(15);
		}
		return !GameSystem.IsPaused;
	}

	[Fact]
	public void HoldingBurst_DrainsTheFuelAtTheTankRate_KillsWhatItTouches_AndFiresTheKillingWaveWhenEmpty()
	{
		InGameScene.Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;	// 4 s of fuel
		InGameScene scene = Diving();
		// The fish sits 6 units below, close enough for the held burst to reach it within the
		// first second.
		FishCreature fish = FishBelow(scene, 6);

		scene.m_touch.SimulateDown();
		scene.Run(1f);

		Assert.True(fish.isCreatureDie);
		Assert.Equal(1, GameDataManager.DataCurrentGame.TotalFishKillCurrentGame);
		// the press costs 1 s, the second held another: 2 s left on a 12 s bar
		Assert.Equal(2f / 12f, scene.m_hud.m_burstBar.GetComponent<tk2dClippedSprite>().clipTopRight.y, 2);
		Assert.False(scene.m_player.m_killingWave.gameObject.activeSelf);

		// About 2 s of fuel is left, so after 2.1 s more the tank is empty: burst mode ends and
		// the killing wave appears.
		scene.Run(2.1f);
		Assert.False(scene.m_player.GetBurstMode);
		Assert.True(scene.m_player.m_killingWave.gameObject.activeSelf);
	}

	[Fact]
	public void Burst_WithTheTankLocked_DoesNothing()
	{
		InGameScene.Boot();		// a new player: Burst tank LOCKED
		InGameScene scene = Diving();

		scene.m_touch.SimulateDown();
		scene.Run(0.5f);

		Assert.False(scene.m_player.GetBurstMode);
		// Holding the touch leaves the plain dive speed unchanged.
		Assert.Equal(InGameScene.DIVE_SPEED, scene.m_player.YSpeed);
	}

	[Fact]
	public void Launcher_StartsTheRunInSpeedBurst_For150m_ThenDives()
	{
		GameSystem gs = InGameScene.Boot();
		// Layer 1 of the launcher boost starts the run in SPEED_BURST, which is expected to hand
		// back to DIVE at about 150 m.
		gs.BoostType = BoostLayer.LAYER_1;
		InGameScene scene = new InGameScene();

		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.SPEED_BURST, 2f));
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 3f));

		Assert.InRange(GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame, 145, 155);
		// The killing wave is expected to be showing after the speed burst ends, as it is after an
		// emptied burst tank.
		Assert.True(scene.m_player.m_killingWave.gameObject.activeSelf);
	}

	[Fact]
	public void KillingFish_AddsScoreTimesTheCombo_TheMultiplier_GoldFishCoins_ExpAndTheSpeciesCount()
	{
		InGameScene.Boot();
		// The burst needs an unlocked tank, since a locked tank does nothing, and this one holds
		// out through the full second of kills.
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_5;
		InGameScene scene = Diving();
		// Ten fish are placed 2 units apart, from 4 to 22 units below the mine; only the first,
		// nearest one carries coins.
		for (int i = 0; i < 10; i++)
			FishBelow(scene, 4 + 2 * i).IsGoldFishContainCoin = i == 0;

		scene.m_touch.SimulateDown();
		scene.Run(1f);

		GameDataCurrentGame game = GameDataManager.DataCurrentGame;
		Assert.Equal(10, game.TotalFishKillCurrentGame);
		int score = 0;
		for (int combo = 1; combo <= 10; combo++)
			score += (int)(uint)(10 * ((combo + 9) / 10.0f));	// point times (combo + 9) / 10
		Assert.Equal(score, game.GameScoreCurrentGame);
		Assert.Equal(2, scene.m_combo.ComboMultiplier);			// combo / 10 + 1
		Assert.InRange(game.GoldEarnCurrentGame, 100, 199);		// one small gold fish
		Assert.Equal(50, game.PlayerExpCurrentGame);
		// The species count is keyed by the prefab's name.
		Assert.Equal(10, game.FishListDataCurrentGame[scene.m_fishPrefabs[0].name]);
	}

	[Fact]
	public void ABabyFish_KilledInTheBurst_CountsOneCombo()
	{
		InGameScene.Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_5;
		GameObject baby = null;
		InGameScene scene = new InGameScene(s => {
			// The baby prefab takes the name of fish prefab 0 and is registered in the pool with
			// one instance, so the scene can spawn it. Its angle range is an empty
			// RangeFloatClass.
			baby = s.CreaturePrefab<FishBaby>(s.m_fishPrefabs[0].name);
			baby.GetComponent<FishBaby>().m_rangeAngle = new RangeFloatClass();
			s.m_pooling.m_fishPoolingList.Add(new FishPooling { m_fish = baby, m_numToPool = 1 });
		});
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 2f));
		FishBaby fish = scene.Spawn<FishBaby>(baby, scene.MinePosition + new Vector3(0, -4, 0));

		scene.m_touch.SimulateDown();
		scene.Run(1f);

		Assert.True(fish.isCreatureDie);
		Assert.Equal(10, GameDataManager.DataCurrentGame.GameScoreCurrentGame);	// combo 1: the point once
	}

	[Fact]
	public void EnteringSpawnAreas_SpawnsTheZonesFishFromThePool_AndCreatesTheNextArea()
	{
		InGameScene.Boot();
		InGameScene scene = new InGameScene(s => {
			s.m_zone.m_level[4].m_zoneDataList.Add(new ZoneFishData { type = 1, amount = 2 });
			s.m_zone.m_level[4].m_goldFishNum = 1;
		});
		Transform level = scene.m_level.transform;
		// Waiting until the area named at index 2 exists shows that area 1 was entered and that
		// the next area was created.
		Assert.True(scene.RunUntil(() => level.Find(LevelControlManager.m_spawnAreaColliderName[2]) != null, 3f));

		Transform area1 = level.Find(LevelControlManager.m_spawnAreaColliderName[1]);
		Bounds bounds = area1.GetComponent<BoxCollider>().bounds;
		FishCreature[] fishes = scene.m_zone.GetComponentsInChildren<FishCreature>(false);
		Assert.Equal(2, fishes.Length);		// zone 4: two fish of type 1
		// Every spawned fish must lie within the height of area 1's box collider, and exactly one
		// of them must carry coins.
		Assert.All(fishes, f => Assert.InRange(f.transform.position.y, bounds.min.y, bounds.max.y));
		Assert.Single(fishes, f => f.IsGoldFishContainCoin);
	}

	// a custom zone that records its fish section data (ZoneController's heirs fill the records)
	class RecordingZone : ZoneControlManager
	{
		/// <summary>
		/// Exposes the zone's m_spawnAreaFishRecord list so the test can add records straight to
		/// it.
		/// </summary>
		public System.Collections.Generic.List<SpawnAreaFishRecord> Records { get { return m_spawnAreaFishRecord; } }
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LeavingTheLastInitArea_WithTheZoneRepeating_ReleasesEachRecordedFishOnce_OutOfTheWay(bool recordSections)
	{
		InGameScene.Boot();
		RecordingZone zone = null;
		InGameScene scene = new InGameScene(s => {
			// The recording zone is added beside the scene's zone and shares its fish types and
			// level data, with repeating switched on.
			zone = Add<RecordingZone>(s.m_zone.transform.parent.gameObject, "RecordingZone");
			zone.m_typeFishes = s.m_zone.m_typeFishes;
			zone.m_level = s.m_zone.m_level;
			zone.m_zoneRepeat = true;
			zone.m_recordFishSectionData = recordSections;
		});
		int exited = -1;
		// The handler keeps the index of the last spawn area the player left.
		scene.m_level.m_onPlayerExitSpawnArea += (collider, index) => exited = index;
		Assert.True(scene.RunUntil(() => exited == 2, 8f));
		// One fish of prefab 0 at 20 units below and one of prefab 1 at 25 units below, each later
		// moved 10 to the side.
		FishCreature[] fishes = { FishBelow(scene, 20), FishBelow(scene, 25, 1) };
		foreach (FishCreature fish in fishes)
		{
			fish.transform.position += new Vector3(10, 0, 0);	// beside the mine's way down
			zone.Records.Add(new SpawnAreaFishRecord { m_creaturePrefab = fish.gameObject, m_pos = fish.transform.position });
		}

		// Leaving the area at START_SPAWN_AREA_COLLIDER - 1 is what must release each recorded
		// fish, deactivating it and moving it out of the way.
		Assert.True(scene.RunUntil(() => exited == LevelControlManager.START_SPAWN_AREA_COLLIDER - 1, 3f));
		foreach (FishCreature fish in fishes)
		{
			Assert.False(fish.gameObject.activeSelf);
			Assert.Equal(100000f, fish.transform.position.y);	// where the pool keeps what is released out of the way
		}
	}

	[Fact]
	public void AnObstacle_BouncesTheMineAside_PushesItself_AndResetsTheCombo()
	{
		InGameScene.Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_5;
		InGameScene scene = Diving();
		// A fish 3 units below gives one kill (score 10) before the obstacle, so that a combo is
		// already running.
		FishBelow(scene, 3);
		// The obstacle is 0.3 units left of the mine's line, so the bounce sends the mine right
		// and the obstacle left.
		ObstacleCreature obstacle = scene.Spawn<ObstacleCreature>(scene.m_obstaclePrefab, scene.MinePosition + new Vector3(-0.3f, -6, 0));
		float mineX = scene.MinePosition.x, obstacleX = obstacle.transform.position.x;

		scene.m_touch.SimulateDown();
		scene.Run(0.6f);

		Assert.True(scene.MinePosition.x > mineX);
		Assert.True(obstacle.transform.position.x < obstacleX);
		// Only the first fish has scored so far.
		Assert.Equal(10, GameDataManager.DataCurrentGame.GameScoreCurrentGame);
		FishBelow(scene, 3);
		scene.Run(0.2f);
		Assert.Equal(2, GameDataManager.DataCurrentGame.TotalFishKillCurrentGame);
		Assert.Equal(20, GameDataManager.DataCurrentGame.GameScoreCurrentGame);	// a first kill again: no combo bonus
	}

	[Fact]
	public void AMiniObstacle_SticksToTheMine_AndSlowsTheSteering()
	{
		InGameScene.Boot();
		InGameScene scene = Diving();
		// The mini stick, 3 units below, must attach within 0.3 s as the only child of the mini
		// obstacle container.
		scene.Spawn<ObstacleMiniStick>(scene.m_miniStickPrefab, scene.MinePosition + new Vector3(0, -3, 0));
		scene.Run(0.3f);
		Assert.Equal(1, scene.m_player.m_miniObstacleContainer.transform.childCount);

		Input.acceleration = new Vector3(0.5f, 0, 0);
		scene.Run(0.1f);
		float x = scene.MinePosition.x;
		// A single 1/60 s frame is stepped, so the move can be checked against the per-frame
		// formula.
		PlayerLoop.Step(1f / 60f);

		// tilt 0.5 x 1.5 x speed 20 a second, 10% less for one mini obstacle
		Assert.Equal(0.5f * 1.5f * InGameScene.SPEED_MUL / 60 * 0.9f, scene.MinePosition.x - x, 4);
	}

	[Fact]
	public void AHitWithAShieldLayerLeft_SpendsIt_AndTheDiveGoesOn()
	{
		GameSystem gs = InGameScene.Boot();
		gs.ShieldLevel = BoostLayer.LAYER_1;
		InGameScene scene = Diving();
		MineShieldSetup shield = scene.m_player.m_mine.GetComponentsInChildren<MineShieldSetup>(true)[0];
		FishCreature fish = FishBelow(scene, 4);

		scene.Run(0.5f);

		// The only shield layer is spent by the hit on the fish.
		Assert.False(shield.Tankable);
		Assert.True(shield == null);		// broken, then gone
		Assert.True(fish.isCreatureDie);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);
	}

	[Fact]
	public void AHitWithReviveUnlocked_AsksForGems_AndRevivingGoesOnDiving()
	{
		InGameScene.Boot();
		InGameScene scene = HitWithReviveUnlocked();

		PopupRevive revive = Object.FindObjectOfType(typeof(PopupRevive)) as PopupRevive;
		Assert.NotNull(revive);
		Assert.True(GameSystem.IsPaused);
		Assert.Equal("2", revive.m_reviveValueText.text);		// (revives + 1) x 2 gems
		revive.m_reviveButton.SimulateClick();
		// The revive click starts the ready countdown; WaitForResume waits it out in real time.
		Assert.True(WaitForResume());

		Assert.Equal(3, GameDataManager.getGemBankSaveData());	// 5 for a new player
		Assert.Equal(1, scene.m_player.m_reviveCount);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);
		float y = scene.MinePosition.y;
		scene.Run(0.5f);
		Assert.True(scene.MinePosition.y < y);
	}

	[Fact]
	public void Reviving_WithoutTheGems_OffersTheGemShop_AndTheReviveWaits()
	{
		InGameScene.Boot();
		// Adding the bank's negative empties it, so the revive can't be paid for.
		GameDataManager.addGem(-GameDataManager.getGemBankSaveData());
		InGameScene scene = HitWithReviveUnlocked();

		PopupRevive revive = Object.FindObjectOfType(typeof(PopupRevive)) as PopupRevive;
		revive.m_reviveButton.SimulateClick();
		// With no gems, the click must open the shop offering the first gem pack, while the revive
		// popup stays open and the game stays paused.
		scene.Run(0.5f);

		PopUpNoEnough buyGem = Object.FindObjectOfType(typeof(PopUpNoEnough)) as PopUpNoEnough;
		Assert.NotNull(buyGem);
		Assert.Equal(ShopPremiumType.GEM_PACK_1, buyGem.m_consumableType[0]);
		Assert.True(revive != null);
		Assert.True(GameSystem.IsPaused);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);
	}

	[Fact]
	public void AReviveNotTakenInTime_SwitchesToTheTorpedo()
	{
		InGameScene.Boot();
		InGameScene scene = HitWithReviveUnlocked();
		Assert.True(GameSystem.IsPaused);

		scene.Run(4.5f);		// the bar empties in 200 frames, then the window closes

		Assert.Null(Object.FindObjectOfType(typeof(PopupRevive)));
		Assert.False(GameSystem.IsPaused);
		Assert.Equal(PlayerPlayMode.FLOAT, scene.m_player.m_playMode);
		// The revive window closes by itself, so no revive is counted.
		Assert.Equal(0, scene.m_player.m_reviveCount);
	}

	[Fact]
	public void TheTorpedo_RisesKillingWhatItTouches_AndAtTheSurfaceOpensTheEndPopup()
	{
		InGameScene.Boot();
		InGameScene scene = Diving();
		// With no shield and no revive, hitting this fish 30 units below ends the dive in FLOAT.
		FishBelow(scene, 30);
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.FLOAT, 2f));	// no shield, no revive
		// A fish of prefab 1 placed 6 units above the mine, in the torpedo's way as it rises.
		FishCreature above = scene.Spawn<FishCreature>(scene.m_fishPrefabs[1], scene.MinePosition + new Vector3(0, 6, 0));

		Assert.True(scene.RunUntil(() => Object.FindObjectOfType(typeof(PopupEndGame)) != null, 20f));

		Assert.True(above.isCreatureDie);
		// The two kills are the fish hit on the dive and the one above.
		Assert.Equal(2, GameDataManager.DataCurrentGame.TotalFishKillCurrentGame);
		Assert.True(scene.m_player.m_transform.position.y >= LevelControlManager.m_startPosY);
		Assert.True(scene.m_popups.HasAnyPopAppear());
	}

	[Fact]
	public void Pause_StopsTime_AndResumeCountsDownThenGoesOn()
	{
		InGameScene.Boot();
		InGameScene scene = new InGameScene();
		scene.Run(0.1f);
		PlayerLoop.Pause(true);		// before the throw: nothing to pause
		Assert.Null(Object.FindObjectOfType(typeof(PopupPause)));
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 2f));

		PlayerLoop.Pause(true);		// the application goes to the background
		PopupPause pause = Object.FindObjectOfType(typeof(PopupPause)) as PopupPause;
		Assert.NotNull(pause);
		Assert.Equal(0f, Time.timeScale);
		float y = scene.MinePosition.y;
		// With the time scale at 0, running 0.5 s must leave the mine where it was.
		scene.Run(0.5f);
		Assert.Equal(y, scene.MinePosition.y);

		// The Resume button is found by its path under the pause popup.
		pause.transform.Find("Main/Resume").GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(WaitForResume());
		Assert.Equal(1f, Time.timeScale);
		scene.Run(0.5f);
		Assert.True(scene.MinePosition.y < y);
	}

	[Fact]
	public void LeavingTheRun_GoesBackToTheBoostScreen_WithNothingGained()
	{
		GameSystem gs = InGameScene.Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_5;
		int gold = GameDataManager.getGoldBankSaveData();
		InGameScene scene = Diving();
		// A gold fish killed in the burst gives the run a kill and gold that leaving must not
		// bank.
		FishBelow(scene, 4).IsGoldFishContainCoin = true;
		scene.m_touch.SimulateDown();
		scene.Run(0.5f);
		Assert.Equal(1, GameDataManager.DataCurrentGame.TotalFishKillCurrentGame);

		scene.m_hud.Restart();		// the pause button
		PopupPause pause = Object.FindObjectOfType(typeof(PopupPause)) as PopupPause;
		// Restart in the pause popup leaves the run, which loads LoadingScene with the menu set to
		// BOOST.
		pause.transform.Find("Main/Restart").GetComponent<tk2dUIItem>().SimulateClick();
		scene.Run(1f);

		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal(MainMenuState.BOOST, gs.MenuState);
		Assert.Equal(1f, Time.timeScale);
		// The banked gold is unchanged despite the gold fish killed in the run.
		Assert.Equal(gold, GameDataManager.getGoldBankSaveData());
		Assert.Equal("", PlayerPrefs.GetString("MFSD", ""));
	}
}
