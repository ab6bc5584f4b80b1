/*
 * Plays short runs in an InGameZone scene built by InGameScene and follows the end-of-run flow
 * through the windows the UI camera shows. Scene's hook empties every zone's spawn data and sizes
 * the fish pools before AddWindows and any test hook run, so each test places its own fish with
 * Dive, InTheWayUp and Surface. AddWindows also stores the scene's UnlockSystem in m_unlocks,
 * which tests use to wait for and close unlock windows in turn. Windows are found by searching the
 * UI camera's active children, Results waits until the home button's collider is enabled, and
 * Reported collects achievement and leaderboard ids from GameAgent callbacks. A restart is
 * PlayerLoop.Reset plus another Boot, after which tests check what the save kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FBPrime31Wrapper;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The end of a run (J25-J27, J36, J37, J39): a short run in an InGameZone scene, from the throw to the boat, then the
// results popup, the mission and unlock windows, the achievements, the Facebook panel and the rate-us prompt.
// The zone spawns nothing of its own: the run meets only the fish a test puts in its way.
public class EndOfRunTests : GameTest
{
	/// <summary>
	/// Set by AddWindows when a Scene is built; null before that.
	/// </summary>
	UnlockSystem m_unlocks;

	public EndOfRunTests()
	{
		CaptureErrors("Exception");		// an exception the loop logs and goes past fails the test
	}

	#region scene

	// The unlock and mission windows, and the lives the level-up refills, which the zone scene also holds
	void AddWindows(InGameScene scene)
	{
		// The windows go under the popups' parent, the root that also holds the UnlockSystem and
		// MissionPopupSystem looked up here, inactive ones included.
		GameObject root = scene.m_popups.transform.parent.gameObject;
		m_unlocks = root.GetComponentsInChildren<UnlockSystem>(true)[0];
		m_unlocks.m_unlockRankUp = scene.Popup<UnlockRankUp>("UnlockRankUp");
		m_unlocks.m_unlockRankUp.m_rankNumber = InGameScene.SpriteNumber(m_unlocks.m_unlockRankUp.m_popMain, "Rank");
		m_unlocks.m_unlockWeapon = scene.Popup<UnlockWeapon>("UnlockWeapon");
		m_unlocks.m_unlockWeapon.m_itemName = Add<tk2dTextMesh>(m_unlocks.m_unlockWeapon.m_popMain, "Name");
		m_unlocks.m_unlockWeapon.m_itemSprite = Add<tk2dSprite>(m_unlocks.m_unlockWeapon.m_popMain, "Sprite");
		m_unlocks.m_unlockZone = scene.Popup<UnlockZone>("UnlockZone");
		m_unlocks.m_unlockZone.m_zoneName = Add<tk2dTextMesh>(m_unlocks.m_unlockZone.m_popMain, "Name");
		m_unlocks.m_unlockZone.m_zoneSprite = Add<tk2dSprite>(m_unlocks.m_unlockZone.m_popMain, "Sprite");
		m_unlocks.m_unlockZoneComplete = scene.Popup<UnlockZoneComplete>("UnlockZoneComplete");
		m_unlocks.m_unlockZoneComplete.m_itemName = Add<tk2dTextMesh>(m_unlocks.m_unlockZoneComplete.m_popMain, "Name");
		m_unlocks.m_unlockZoneComplete.m_itemDesc = Add<tk2dTextMesh>(m_unlocks.m_unlockZoneComplete.m_popMain, "Desc");
		m_unlocks.m_unlockZoneComplete.m_itemAnimator = Add<tk2dSpriteAnimator>(m_unlocks.m_unlockZoneComplete.m_popMain, "Anim");
		m_unlocks.m_unlockIAPMoney = scene.Popup<UnlockIAP>("UnlockIAPMoney");
		m_unlocks.m_unlockIAPMoney.m_text = Add<tk2dTextMesh>(m_unlocks.m_unlockIAPMoney.m_popMain, "Text");

		MissionFishKill mission = scene.Popup<MissionFishKill>("MissionFishKill");
		MissionFishCard card = Add<MissionFishCard>(mission.m_popMain, "Card");
		card.m_fishSprite = card.gameObject.AddComponent<tk2dSprite>();
		mission.m_fishCards = new[] { card };
		mission.m_tagSprite = Add<tk2dSprite>(mission.m_popMain, "Tag");
		mission.m_tagText = Add<tk2dTextMesh>(mission.m_popMain, "TagText");
		mission.m_doneButton = Button(mission.m_popMain, "Done", mission.gameObject, "Done").gameObject;
		// Five drawers on the popup's main object; the special mission test clicks each one and
		// expects three of them to pay.
		mission.m_drawers = new MissionDrawerController[5];
		for (int i = 0; i < 5; i++)
		{
			MissionDrawerController drawer = Add<MissionDrawerController>(mission.m_popMain, "Drawer");
			drawer.m_uiItem = drawer.gameObject.AddComponent<tk2dUIItem>();
			drawer.m_closedObject = Child(drawer.gameObject, "Closed");
			drawer.m_openedObject = Child(drawer.gameObject, "Opened");
			drawer.m_rewardIcon = drawer.m_openedObject.AddComponent<tk2dSprite>();
			drawer.m_rewardText = Add<tk2dTextMesh>(drawer.m_openedObject, "Amount");
			mission.m_drawers[i] = drawer;
		}
		root.GetComponentsInChildren<MissionPopupSystem>(true)[0].m_missionFishKill = mission;

		LifeToolkit lives = Add<LifeToolkit>(root, "LifeToolkit");
		lives.gameObject.tag = "LifeUIToolkit";
		lives.m_timerText = Add<tk2dTextMesh>(lives.gameObject, "Timer");
		lives.m_lifeNumberText = Add<tk2dTextMesh>(lives.gameObject, "Number");
		lives.m_timerClipSprite = Add<tk2dClippedSprite>(lives.gameObject, "TimerBar");
		lives.m_refillEnergyEffect = Child(lives.gameObject, "Refill");
	}

	InGameScene Scene(Action<InGameScene> beforeLoad = null)
	{
		// Runs on the scene before it loads: zone spawn lists are emptied and gold fish set to
		// zero so the zone adds no fish, pools hold 12 each, then the windows and the test's own
		// changes are added.
		return new InGameScene(s => {
			foreach (ZoneDefinition zone in s.m_zone.m_level)
			{
				zone.m_zoneDataList.Clear();
				zone.m_goldFishNum = 0;
			}
			foreach (FishPooling pool in s.m_pooling.m_fishPoolingList)
				pool.m_numToPool = 12;
			AddWindows(s);
			// The test's change comes last, so it can override anything set before it.
			if (beforeLoad != null)
				beforeLoad(s);
		});
	}

	// Thrown, the mine dives into a fish of the first kind (which dies) and turns into the torpedo
	static void Dive(InGameScene scene)
	{
		// After 2.5 s of the run, one fish of the first kind is placed 10 units below the mine's
		// current position.
		scene.Run(2.5f);
		scene.Spawn<FishCreature>(scene.m_fishPrefabs[0], scene.MinePosition + Vector3.down * 10);
		// The test fails unless the hit switches the player into FLOAT mode within 5 s.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.FLOAT, 5f));
	}

	// Fish in the torpedo's way up, 2.5 m apart
	static FishCreature[] InTheWayUp(InGameScene scene, GameObject prefab, int count)
	{
		FishCreature[] fish = new FishCreature[count];
		// For i from 0 to count - 1 the fish sit 8 + 2.5 × i above the mine, for example the tenth
		// at 8 + 22.5 = 30.5.
		for (int i = 0; i < count; i++)
			fish[i] = scene.Spawn<FishCreature>(prefab, scene.MinePosition + Vector3.up * (8 + 2.5f * i));
		return fish;
	}

	// A whole run: the dive, fish of the second kind in the torpedo's way up, back on the boat
	static void DiveAndSurface(InGameScene scene, int fishOnTheWayUp)
	{
		Dive(scene);
		InTheWayUp(scene, scene.m_fishPrefabs[1], fishOnTheWayUp);
		Surface(scene);
	}

	// The boat takes the mine back: the run is over, its results open 0.3 s later
	static void Surface(InGameScene scene)
	{
		// PlayerPlayMode NONE within 20 s marks the mine as taken back.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.NONE, 20f));
	}

	// The windows of that kind the UI camera shows
	static T[] AllShown<T>() where T : Component
	{
		// Searches only under the object tagged as the UI camera, and GetComponentsInChildren
		// skips inactive objects, so hidden windows are not counted.
		return GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag).GetComponentsInChildren<T>();
	}

	static T Shown<T>() where T : Component
	{
		T[] shown = AllShown<T>();
		// The first shown window, or null when none is up.
		return shown.Length > 0 ? shown[0] : null;
	}

	// The results once everything is counted up (the buttons answer)
	static PopupEndGame Results(InGameScene scene)
	{
		// Waits up to 10 s for the results to be up with the home button's collider enabled, the
		// sign that counting has ended.
		Assert.True(scene.RunUntil(() => Shown<PopupEndGame>() != null && Shown<PopupEndGame>().m_buttonHome.collider.enabled, 10f));
		return Shown<PopupEndGame>();
	}

	static List<string> Reported(out List<string> scores)
	{
		List<string> achievements = new List<string>();
		List<string> leaderboards = new List<string>();
		// Every achievement callback adds its id and every score callback adds "id score"; the
		// handlers stay on GameAgent.Instance for the rest of the test.
		GameAgent.Instance.m_achievementCallback += (success, id) => achievements.Add(id);
		GameAgent.Instance.m_scoreCallback += (success, id, score) => leaderboards.Add(id + " " + score);
		scores = leaderboards;
		return achievements;
	}

	#endregion

	[Fact]
	public void J25_Results_ShowTheRunsFish_BankTheDoubledRewards_AndSaveTheBests()
	{
		GameSystem gs = InGameScene.Boot();
		GameDataManager.AddFishKillData(GameMap.CORALBAY, "coral_fish_01", 1);		// known from an earlier run
		GameDataManager.PremiumDoubleCoin = PremiumRewardDoubleCoin.DOUBLE;
		int bank = GameDataManager.GoldEarnBank;
		InGameScene scene = Scene();

		Dive(scene);
		// Ten fish of the second kind, the last carrying a coin; with the first-kind fish hit on
		// the dive, the run kills 11.
		InTheWayUp(scene, scene.m_fishPrefabs[1], 10)[9].IsGoldFishContainCoin = true;
		Surface(scene);
		GameDataCurrentGame run = GameDataManager.DataCurrentGame;
		int gold = run.GoldEarnCurrentGame, score = run.GameScoreCurrentGame, depth = run.DepthMeterReachCurrentGame, exp = run.PlayerExpCurrentGame;
		int multiplier = scene.m_combo.ComboMultiplier;
		Assert.Equal(11, run.TotalFishKillCurrentGame);
		Assert.True(gold > 0 && multiplier > 1);

		Assert.True(scene.RunUntil(() => Shown<PopupEndGame>() != null, 1f));
		Shown<PopupEndGame>().m_buttonPlay.SimulateClick();		// too early: the results are still counting
		PopupEndGame end = Results(scene);

		// The early Play press did not queue a scene change.
		Assert.Empty(gs.m_nextLoadSceneName);
		Transform cards = end.m_scrollableArea.contentContainer.transform;
		// Two cards: the second kind, new this run, with 10 kills and a new tag, and the first
		// kind, known before, with 1.
		Assert.Equal(2, cards.childCount);
		FishCard newFish = cards.GetChild(0).GetComponent<FishCard>(), knownFish = cards.GetChild(1).GetComponent<FishCard>();
		Assert.True(newFish.m_tag.gameObject.activeSelf);
		Assert.Equal("X  10", newFish.m_numKilledText.text);
		Assert.False(knownFish.m_tag.gameObject.activeSelf);
		Assert.Equal("X  1", knownFish.m_numKilledText.text);
		Assert.Equal("1", end.m_numNewText.text);
		Assert.Equal("11", end.m_numKillText.text);
		Assert.True(end.m_badgeResultSprite.gameObject.activeSelf);
		Assert.True(end.m_bestDepthSprite.gameObject.activeSelf);
		// The run's gold, one new-species bonus and 11 fish values, all doubled by premium: the
		// bank gains 2 × (gold + NEW_SPECIES_FISH_VALUE + 11 × NORMAL_FISH_VALUE).
		int reward = gold + NEW_SPECIES_FISH_VALUE + 11 * NORMAL_FISH_VALUE;
		Assert.Equal(bank + 2 * reward, GameDataManager.GoldEarnBank);

		PlayerLoop.Reset();			// the save is back after a restart
		InGameScene.Boot();
		Assert.Equal(bank + 2 * reward, GameDataManager.GoldEarnBank);
		// The saved best score is the run's score times the combo multiplier.
		Assert.Equal(score * multiplier, GameDataManager.GetMostHighscoreByAllMaps());
		Assert.Equal(depth, GameDataManager.getGameMapBestDepthMeterByMapType(GameMap.CORALBAY));
		Assert.Equal(1, GameDataManager.PlayerLevel);
		Assert.Equal(exp, (int)GameDataManager.PlayerLevelExperience);
		Assert.Equal(10, GameDataManager.getFishKillDataFromMap(GameMap.CORALBAY)["coral_fish_02"]);
	}

	[Fact]
	public void J25_Results_WithNothingNewInTheShop_ShowNoShopBadge()
	{
		GameSystem gs = InGameScene.Boot();
		gs.SetMineSpriteLevel(PowerType.SPIKE, PowerLevel.LEVEL_1);		// level 1's new items, bought
		gs.SetShopUtilityItem(ShopUtility.ENGINE, PowerLevel.LEVEL_1);
		InGameScene scene = Scene();
		DiveAndSurface(scene, 0);
		PopupEndGame end = Results(scene);

		Assert.Equal(1, GameDataManager.PlayerLevel);
		Assert.False(end.m_shopBadge.m_badgeObj.activeSelf);
	}

	[Theory]
	[InlineData("Play", "MainMenu", MainMenuState.BOOST, false)]
	[InlineData("Home", "MainMenu", MainMenuState.MAP, true)]
	[InlineData("Store", "Shop", MainMenuState.MAP, false)]
	public void J25_ResultButtons_GoWhereTheySay(string button, string scene, MainMenuState state, bool ads)
	{
		GameSystem gs = InGameScene.Boot();
		InGameScene zone = Scene();
		DiveAndSurface(zone, 0);
		PopupEndGame end = Results(zone);

		(button == "Play" ? end.m_buttonPlay : button == "Home" ? end.m_buttonHome : end.m_buttonStore).SimulateClick();

		// The chosen button's scene change goes through LoadingScene, which records its target in
		// m_nextLoadSceneName; only Home leaves the ad flag set.
		Assert.True(zone.RunUntil(() => Application.loadedLevelName == "LoadingScene", 3f));
		Assert.Equal(scene, gs.m_nextLoadSceneName);
		Assert.Equal(state, gs.MenuState);
		Assert.Equal(ads, gs.m_showAds);
	}

	[Fact]
	public void J26_SpecialMissionDoneInARun_OpensItsDrawersBeforeTheResults_ThreeOfFiveOpen()
	{
		InGameScene.Boot();
		List<string> scores;
		List<string> achievements = Reported(out scores);
		InGameScene scene = Scene(s => s.m_fishPrefabs[1].GetComponent<tk2dSprite>().SetSprite("coral_fish_09"));	// the zone's SPECIAL fish
		FishMissionRecord mission = GameDataManager.Mission.CoralBayMission.Find(m => m.m_rarity == FishRarity.SPECIAL);
		// The special mission asks for this single fish, which the hook made the second kind.
		Assert.Equal(new[] { "coral_fish_09" }, mission.m_fishName);

		// Kills exactly the first amount the mission requires on the way up.
		DiveAndSurface(scene, mission.m_killAmount[0]);
		scene.Run(1f);

		Assert.Null(Shown<PopupEndGame>());		// the results wait for the mission window
		MissionFishKill window = Shown<MissionFishKill>();
		int opened = 0;
		foreach (MissionDrawerController drawer in window.m_drawers)
		{
			// A drawer counts as opened when gold plus gems changed on its click; the change must
			// then match its shown reward in N0 format.
			int banks = GameDataManager.GoldEarnBank + GameDataManager.GemEarnBank;
			drawer.m_uiItem.SimulateClick();
			if (GameDataManager.GoldEarnBank + GameDataManager.GemEarnBank != banks)
			{
				opened++;
				Assert.Equal(drawer.m_rewardText.text, (GameDataManager.GoldEarnBank + GameDataManager.GemEarnBank - banks).ToString("N0"));	// banks what it shows
			}
		}
		Assert.Equal(3, opened);
		window.m_doneButton.GetComponent<tk2dUIItem>().SimulateClick();
		Results(scene);

		Assert.Equal(1, GameDataManager.MissionCount);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_MISSION_COUNT_1", achievements);
		FishMissionRecord next = GameDataManager.Mission.CoralBayMission.Find(m => m.m_rarity == FishRarity.SPECIAL);
		// The finished mission is replaced by a new special mission whose kill counts all start at
		// zero.
		Assert.All(next.m_killCount, count => Assert.Equal(0, count));
	}

	[Fact]
	public void J26_DailyMission_CountsItsFishAcrossRuns_AndPaysWhenDone()
	{
		InGameScene.Boot();
		GameDataManager.PlayerLevel = 2;			// the daily mission comes after level 1
		// A daily mission for three fish of the second kind, started now so it is still running.
		GameDataManager.Mission.DailyMissionData = new DailyMissionRecord {
			m_type = DailyMissionType.FISH, m_fishTypeForFishMission = "coral_fish_02", m_fishMapForFishMission = GameMap.CORALBAY,
			m_killAmount = 3, m_missionMaxTime = MissionSystem.DAILY_MISSION_TIME, m_missionStartTime = DateTime.UtcNow.ToBinary().ToString() };
		InGameScene scene = Scene();
		// Two kills in the first run leave the mission unfinished, with no quest counted.
		DiveAndSurface(scene, 2);
		Results(scene);
		Assert.Equal(2, GameDataManager.Mission.GetDailyMission().m_killCount);
		Assert.Equal(0, GameDataManager.QuestCount);

		PlayerLoop.Reset();			// the next run, after a restart
		InGameScene.Boot();
		List<string> scores;
		List<string> achievements = Reported(out scores);
		int bank = GameDataManager.GoldEarnBank;
		scene = Scene();
		DiveAndSurface(scene, 2);
		// Two more kills reach the three needed, so the reward window comes before the results.
		Assert.True(scene.RunUntil(() => m_unlocks.HasAnyPopAppear(), 1f));
		Assert.Equal(MissionSystem.DAILY_MISSION_REWARD.ToString("N0"), Shown<UnlockIAP>().m_text.text);
		m_unlocks.CloseFirstPopUp();
		Results(scene);

		// The daily reward plus three fish values, the dive's fish and two on the way up, with no
		// new-species bonus since both kinds were caught in the first run.
		Assert.Equal(bank + MissionSystem.DAILY_MISSION_REWARD + 3 * NORMAL_FISH_VALUE, GameDataManager.GoldEarnBank);
		Assert.Equal(1, GameDataManager.QuestCount);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_QUEST_COUNT_1", achievements);
	}

	[Fact]
	public void J27_LevelUpsPastUnlockLevels_AnnounceWhatOpens_PayTheRanks_RefillTheLives_AndQueueTheShield()
	{
		GameSystem gs = InGameScene.Boot();
		gs.SetMineSpriteLevel(PowerType.EXPLODER, PowerLevel.LEVEL_1);		// bought before its level: nothing to announce
		GameDataManager.PlayerGameLife.NumberOfLife = 2;
		int bank = GameDataManager.GoldEarnBank;
		// Each fish of the second kind is worth 1000 exp.
		InGameScene scene = Scene(s => s.m_fishPrefabs[1].GetComponent<FishCreature>().m_exp = 1000);
		DiveAndSurface(scene, 3);		// 3005 exp: level 1 to 4
		Assert.True(scene.RunUntil(() => m_unlocks.HasAnyPopAppear(), 3f));
		scene.Run(3f);			// the exp bar fills up level after level

		List<string> shown = new List<string>();
		// Windows are read and closed one at a time while any remain; names are sorted afterwards,
		// so the order they came in does not matter.
		while (m_unlocks.HasPopStack())
		{
			UnlockPopupBase window = Assert.Single(AllShown<UnlockPopupBase>());	// one at a time
			shown.Add(window is UnlockRankUp ? "rank" : window is UnlockZone ? ((UnlockZone)window).m_zoneName.text : ((UnlockWeapon)window).m_itemName.text);
			m_unlocks.CloseFirstPopUp();
			scene.Run(0.5f);
		}
		shown.Sort(StringComparer.Ordinal);
		// Three rank windows, one each for levels 2, 3 and 4; Exploder is not announced because it
		// was already bought.
		Assert.Equal(new[] { "Burst Tank", "Flash Light", "Hazard", "Side Blade", "Spin Blade", "rank", "rank", "rank" }, shown);

		PopupEndGame end = Results(scene);
		Assert.Equal(4, GameDataManager.PlayerLevel);
		// Four fish with two new kinds, plus the rank reward times each new level, (2 + 3 + 4) = 9
		// × PLAYER_RANKUP_REWARD.
		Assert.Equal(bank + 2 * NEW_SPECIES_FISH_VALUE + 4 * NORMAL_FISH_VALUE + (2 + 3 + 4) * PLAYER_RANKUP_REWARD, GameDataManager.GoldEarnBank);
		Assert.Equal(GameDataManager.PlayerGameLife.MaxNumberOfLife, GameDataManager.PlayerGameLife.NumberOfLife);
		Assert.Equal(GameMapLevel.NEW, GameDataManager.getMapLevel(GameMap.HAZARD));
		Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(GameMap.FROZEN));
		Assert.Equal("6", end.m_shopBadge.m_badgeText.text);	// Spike, Spin Blade, Side Blade, Engine, Burst Tank, Flash Light to buy
		// The level-up also queues the shield boost for the first selected slot.
		Assert.Contains(new KeyValuePair<BoostType, BoostCategory>(BoostType.SHIELD, BoostCategory.SELECTED_1), gs.getUnlockQueues());
	}

	[Fact]
	public void J36_TheRunsCounts_ReachAchievementsAndLeaderboards_AndAreSaved()
	{
		InGameScene.Boot();
		// Species 3 to 9 are known beforehand; the run catches coral_fish_01 and coral_fish_02,
		// completing all nine.
		for (int i = 3; i <= 9; i++)
			GameDataManager.AddFishKillData(GameMap.CORALBAY, "coral_fish_0" + i, 1);	// the run completes the collection
		List<string> scores;
		List<string> achievements = Reported(out scores);
		InGameScene scene = Scene();
		DiveAndSurface(scene, 1);
		int score = GameDataManager.DataCurrentGame.GameScoreCurrentGame, depth = GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame;
		Assert.True(scene.RunUntil(() => Shown<UnlockZoneComplete>() != null, 3f));
		Assert.Equal(FishManager.Instance.getPowerItemDataFromMap(GameMap.CORALBAY).name, Shown<UnlockZoneComplete>().m_itemName.text);
		m_unlocks.CloseFirstPopUp();
		Results(scene);

		// The run's score goes to the Coral Bay board and the global score board, and its depth to
		// the global depth board, in that order.
		Assert.Equal(new[] { "YOUR_LEADERBOARD_ID_CORALBAY " + score, GLOBAL_LEADERBOARD_SCORE + " " + score, GLOBAL_LEADERBOARD_DEPTH + " " + depth }, scores);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_COLLECTION_CORAL_1" }, achievements);

		PlayerLoop.Reset();
		InGameScene.Boot();
		Dictionary<AchievementType, int> saved = new Dictionary<AchievementType, int>();
		foreach (AchievementSaveData data in AchievementSystem.Instance.getSaveData())
			saved[data.m_type] = data.m_count;
		Assert.Equal(1, saved[AchievementType.GAME_COUNT]);
		Assert.Equal(depth, saved[AchievementType.DIVE_DISTANCE]);
		Assert.Equal(1, saved[AchievementType.MUL_COUNT]);
		Assert.Equal(2, saved[AchievementType.MOBFISH_COUNT]);
		// Two fish this run, added to the seven known before, make the total of 9.
		Assert.Equal(7 + 2, saved[AchievementType.MOBFISH_COUNT_TOTAL]);
		Assert.Equal(1, saved[AchievementType.COLLECTION_CORAL]);
	}

	[Fact]
	public void J37_FacebookPanel_LoggedOut_ShowsTheBestAndTheLoginReward_AndEveryAttemptFails()
	{
		InGameScene.Boot();
		GameObject[] buttons = null;
		// Adds the four panel buttons before load, each sending its handler name to the panel's
		// own object.
		InGameScene scene = Scene(s => {
			GameObject fb = s.m_popups.m_popupEndGame.m_fbPlayerPanel.gameObject;
			buttons = new[] { Button(fb, "Top3", fb, "OnButtonNo1").gameObject, Button(fb, "Login", fb, "OnButtonFBLogging").gameObject,
				Button(fb, "Share", fb, "OnButtonShare").gameObject, Button(fb, "Invite", fb, "OnButtonInvite").gameObject };
		});
		DiveAndSurface(scene, 1);
		FacebookPlayerPanel panel = Results(scene).m_fbPlayerPanel;
		int bank = GameDataManager.GoldEarnBank;
		List<string> answers = new List<string>();
		FBManagerDelegate.OnFBLoggedInDelegate onLogin = (success, error) => answers.Add("login " + success);
		FBManagerDelegate.OnFBReauthorizationCompletedDelegate onPermission = (success, error) => answers.Add("permission " + success);
		FBManagerDelegate.OnFBDialogCompletedDelegate onDialog = (success, sent, error) => answers.Add("dialog " + success);
		FBManager.OnFBLoggedIn += onLogin;
		FBManager.OnFBReauthorizationCompleted += onPermission;
		FBManager.OnFBDialogCompleted += onDialog;
		foreach (GameObject button in buttons)		// top 3 (nothing without scores), login, share (asks the permission), invite
		{
			panel.transform.Find(button.name).GetComponent<tk2dUIItem>().SimulateClick();
			scene.Run(0.2f);
		}
		// Distinct keeps the first of each answer in order, so repeated failures of one kind count
		// once.
		Assert.Equal(new[] { "login False", "permission False", "dialog False" }, answers.Distinct());
		Assert.False(panel.m_fbLoggedInItem.activeSelf);
		Assert.True(panel.m_fbLoggedOutItem.activeSelf);
		Assert.True(panel.m_fbPlayerSocialScoreCard1.gameObject.activeSelf);
		Assert.False(panel.m_fbPlayerSocialScoreCard2.gameObject.activeSelf);
		Assert.Equal(StringTable.GetString(105), panel.m_fbPlayerSocialScoreCard1.m_playerName.text);
		Assert.Equal(GameDataManager.GetMostHighscoreByAllMaps().ToString("N0"), panel.m_fbPlayerSocialScoreCard1.m_playerScore.text);
		Assert.True(panel.m_loginFreeGoldObject.activeSelf);
		Assert.Equal(FREE_GOLD_FB_LOGIN.ToString("N0"), panel.m_fbLoginAmountText.text);
		// Gold is unchanged, the login gold is not marked as given, and no unlock window is
		// queued.
		Assert.Equal(bank, GameDataManager.GoldEarnBank);
		Assert.False(GameDataManager.getIsFreeGoldGive(FreeGoldType.FB_LOGIN));
		Assert.False(m_unlocks.HasPopStack());
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(2, 2)]		// asked twice already: never again
	public void J39_RateUs_AfterANewBestWithAWeapon_IsAskedAtMostTwice_AndTheNoOpensNothing(int askedBefore, int askedAfter)
	{
		GameSystem gs = InGameScene.Boot();
		// Sets how many times the prompt was shown before this run.
		PlayerPrefs.SetInt(RATE_US_PREF_KEY, askedBefore);
		gs.SetMineSpriteLevel(PowerType.SPIKE, PowerLevel.LEVEL_1);
		gs.PowerType = PowerType.SPIKE;
		// Adds the spike mine object the SPIKE power needs, with its level 1 part.
		InGameScene scene = Scene(s => {
			GameObject spike = Child(s.m_prefabs, "mine_01");
			spike.AddComponent<PowerSpike>().m_spikeLvl1 = Child(s.m_prefabs, "spike_lvl1");
			s.m_powers.m_spike = spike;
		});
		// Output is captured so the test can check that no URL was opened.
		StringWriter log = CaptureOutput();
		DiveAndSurface(scene, 1);
		Results(scene);

		Assert.True(GameDataManager.DataCurrentGame.BestScoreAchieved);
		Assert.Equal(askedAfter, PlayerPrefs.GetInt(RATE_US_PREF_KEY, 0));
		// The rate-us flag is set only while fewer than two prompts have been shown, and the
		// stored count goes up by one only in that case.
		Assert.Equal(askedBefore < 2, gs.m_rateUs);
		Assert.DoesNotContain("OpenURL", log.ToString());
	}
}
