/*
 * Builds scene content in code each time a level loads, then drives it with simulated clicks,
 * frame steps and queued GUILayout presses. OnLevelLoaded, registered through UseScenes, rebuilds
 * the Collection or MainMenu objects on every load of those scenes and keeps them in m_collection
 * and m_menu, so a test reaches the newest objects after RunUntilScene. NewCollectionScene puts
 * together the three tabs, their per-zone ButtonMaps, Coral Bay's list components and the row
 * templates from the small builders above it. The plug-in demo tests start one MonoBehaviour with
 * Demo, press its labels through Press, and after each frame read a message field, private ones
 * included, by reflection with Field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The Collection scene (J35), ads, analytics and notifications (J38) and the Assets/Editor plug-in demos (J44).
public class CollectionAndAgentsTests : GameTest
{
	/// <summary>
	/// Replaced on every load of the Collection scene; null until that scene has loaded once in the
	/// test.
	/// </summary>
	CollectionScene m_collection;
	/// <summary>
	/// Replaced on every load of MainMenu, so LoadMenu always leaves a fresh set of menu objects
	/// here.
	/// </summary>
	MainMenuScene m_menu;

	public CollectionAndAgentsTests()
	{
		// Registers the handler that builds scene objects on each level load.
		UseScenes(OnLevelLoaded);
	}

	#region scene helpers

	// what each scene file would hold
	void OnLevelLoaded(int index)
	{
		// Chooses by level name; any other scene gets no objects here.
		switch (Application.loadedLevelName)
		{
			case "Collection": m_collection = NewCollectionScene(); break;
			case "MainMenu": m_menu = new MainMenuScene(); break;
		}
	}

	// booted past the first-run tutorial, with the GameSystem prefab's fish sprite collections and CameraTransition
	static GameSystem BootWithTransition()
	{
		GameSystem gs = MainMenuScene.Boot();
		// Four empty sprite collection entries, the same count as the four zone buttons that Zones
		// builds.
		gs.m_fishZoneDatas = new tk2dSpriteCollectionData[4];
		AddTransition(gs);
		return gs;
	}

	// the MainMenu scene, loaded (again) at the end of the frame
	static void LoadMenu()
	{
		Application.LoadLevel("MainMenu");
		// The pending load only happens once a frame is stepped, which the assert after the step
		// confirms.
		PlayerLoop.Step(1f / 60f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static tk2dTextMesh[] Texts(GameObject parent, string name, int count)
	{
		tk2dTextMesh[] texts = new tk2dTextMesh[count];
		// Children are named name0, name1 and so on, so each text has its own object.
		for (int i = 0; i < count; i++)
			texts[i] = Text(parent, name + i);
		return texts;
	}

	static tk2dToggleButton Toggle(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<tk2dSprite>();
		tk2dToggleButton toggle = go.AddComponent<tk2dToggleButton>();
		// Sprite names come from the object name, for example TabLamp0_on and TabLamp0_off.
		toggle.m_spriteNameOn = name + "_on";
		toggle.m_spriteNameOff = name + "_off";
		return toggle;
	}

	static tk2dUIScrollableArea Scroll(GameObject parent)
	{
		// The bar and the content container are children of the scroll area; the lists put their
		// rows under contentContainer.
		tk2dUIScrollableArea scroll = Child(parent, "Scroll").AddComponent<tk2dUIScrollableArea>();
		scroll.scrollBar = Child(scroll.gameObject, "Bar").AddComponent<tk2dUIScrollbar>();
		scroll.contentContainer = Child(scroll.gameObject, "Content");
		return scroll;
	}

	// a tab's per-zone buttons; zone 0's content is returned in `coralBay`
	static ButtonMap Zones(GameObject parent, out GameObject coralBay)
	{
		ButtonMap map = Child(parent, "Zones").AddComponent<ButtonMap>();
		map.m_btns = new List<tk2dUIItem>();
		map.m_btnToggles = new tk2dToggleButton[4];
		map.m_contents = new GameObject[4];
		// Button, lamp and content share index i; the collection test expects m_contents[2] to be
		// shown after m_btns[2] is pressed.
		for (int i = 0; i < 4; i++)
		{
			map.m_btns.Add(Child(map.gameObject, "Zone" + i).AddComponent<tk2dUIItem>());
			map.m_btnToggles[i] = Toggle(map.gameObject, "ZoneLamp" + i);
			// The contents are children of parent, not of the map, so each zone's list sits beside
			// the buttons.
			map.m_contents[i] = Child(parent, "ZoneContent" + i);
		}
		coralBay = map.m_contents[0];
		return map;
	}

	// the row prefab of the collection list: three fish cards
	static GameObject CollectionRow()
	{
		GameObject row = new GameObject("CollectionRow");
		// Kept inactive as a template, so the row itself never shows or runs.
		row.SetActive(false);
		row.AddComponent<BoxCollider>();
		CollectionListRowItem item = row.AddComponent<CollectionListRowItem>();
		item.m_totalCard = new List<GameObject>();
		// Three cards to a row, which is why the collection test expects 9 species to fill 3 rows.
		for (int i = 0; i < 3; i++)
		{
			GameObject card = Child(row, "Card" + i);
			CollectionListItem c = card.AddComponent<CollectionListItem>();
			c.m_bg = card.AddComponent<tk2dSprite>();
			c.m_mainFish = Child(card, "Fish").AddComponent<tk2dSprite>();
			c.m_totalKill = Text(Child(card, "KillBox"), "Kills");
			c.m_mainFishTitle = Text(card, "Title");
			c.m_unidentityFish = Text(card, "Unknown");
			c.m_tag = Child(card, "Tag");
			c.m_tagging = Child(c.m_tag, "TagSprite").AddComponent<tk2dSprite>();
			c.m_taggingText = Text(c.m_tag, "TagText");
			item.m_totalCard.Add(card);
		}
		return row;
	}

	// the row prefab of the mission list: a rarity tag and three fish
	static GameObject MissionRow()
	{
		GameObject row = new GameObject("MissionRow");
		row.SetActive(false);
		row.AddComponent<BoxCollider>();
		MissionListRowItem item = row.AddComponent<MissionListRowItem>();
		item.m_tagSprite = Child(row, "Tag").AddComponent<tk2dSprite>();
		item.m_tagText = Text(row, "TagText");
		item.m_descText = Text(row, "Desc");
		item.m_totalCard = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			GameObject card = Child(row, "Fish" + i);
			// The card component and its sprite share the card's own object.
			card.AddComponent<MissionFishCard>().m_fishSprite = card.AddComponent<tk2dSprite>();
			item.m_totalCard.Add(card);
		}
		return row;
	}

	static StatisticMiniContent Statistic(GameObject parent, string name)
	{
		StatisticMiniContent mini = Child(parent, name).AddComponent<StatisticMiniContent>();
		mini.title = Text(mini.gameObject, "Title");
		mini.m_secondaryRecords = Text(mini.gameObject, "Records");
		// Three entries each for scores, weapons and dates; the statistics test reads indexes 0 to
		// 2.
		mini.m_topScores = Texts(mini.gameObject, "Score", 3);
		mini.m_topWeapons = Texts(mini.gameObject, "Weapon", 3);
		mini.m_topDates = Texts(mini.gameObject, "Date", 3);
		return mini;
	}

	/// <summary>
	/// Holds the parts of one built Collection scene that the tests click or read.
	/// </summary>
	class CollectionScene
	{
		public CollectionManager m_manager;
		public CollectionScrollListItem m_coralBayCollection;
		public MissionScrollListItem m_coralBayMissions;
		public StatisticContent m_statistics;
		public tk2dUIItem m_home;
	}

	// The Collection scene: tabs Mission, Collection, Statistics; the first two with per-zone buttons and Coral Bay's list.
	static CollectionScene NewCollectionScene()
	{
		CollectionScene scene = new CollectionScene();
		GameObject root = new GameObject("Collection");
		// The root stays inactive while everything is wired and is activated at the end, so
		// CollectionManager and the lists start with every reference already set.
		root.SetActive(false);
		tk2dCamera uiCamera = Child(root, "UICamera").AddComponent<tk2dCamera>();
		GameObject topUI = Child(root, "TopUI");
		CollectionManager manager = scene.m_manager = root.AddComponent<CollectionManager>();
		manager.m_btns = new List<tk2dUIItem>();
		manager.m_btnToggles = new tk2dToggleButton[3];
		manager.m_btnToggleUIs = new tk2dToggleUI[3];
		manager.m_contents = new GameObject[3];
		manager.m_navigations = new GameObject[3];
		manager.m_buttonMaps = new ButtonMap[3];
		manager.m_collectionScrollContents = new CollectionScrollContent[3];
		// Each tab gets a button, a lamp, a toggle UI whose Off child is its off-state object, and
		// a content object, all at the same index.
		for (int i = 0; i < 3; i++)
		{
			manager.m_btns.Add(Child(root, "Tab" + i).AddComponent<tk2dUIItem>());
			manager.m_btnToggles[i] = Toggle(root, "TabLamp" + i);
			manager.m_btnToggleUIs[i] = Child(root, "TabUI" + i).AddComponent<tk2dToggleUI>();
			manager.m_btnToggleUIs[i].m_object = Child(manager.m_btnToggleUIs[i].gameObject, "Off");
			manager.m_contents[i] = Child(root, "Content" + i);
		}

		GameObject coralBay;
		// The Mission tab gets zone buttons, but only zone 0, Coral Bay, gets a mission list.
		manager.m_buttonMaps[0] = Zones(manager.m_contents[0], out coralBay);
		MissionScrollListItem missions = scene.m_coralBayMissions = coralBay.AddComponent<MissionScrollListItem>();
		missions.m_uiCamera = uiCamera;
		missions.m_topUIBg = topUI;
		missions.m_item = MissionRow();
		missions.m_scrollableArea = Scroll(coralBay);
		// Rows go under the scroll area's content container, the same object the test later counts
		// children of.
		missions.m_itemParent = missions.m_scrollableArea.contentContainer;
		missions.m_gameMapMission = GameMap.CORALBAY;

		// coralBay is reused, now pointing at the Collection tab's zone 0 content.
		manager.m_buttonMaps[1] = Zones(manager.m_contents[1], out coralBay);
		CollectionScrollListItem collection = scene.m_coralBayCollection = coralBay.AddComponent<CollectionScrollListItem>();
		collection.m_uiCamera = uiCamera;
		collection.m_topUIBg = topUI;
		collection.m_item = CollectionRow();
		// The ultimate reward template is built inactive like the rows; the test counts its copy
		// as the fourth child, after three rows.
		collection.m_ultimateReward = new GameObject("UltimateReward");
		collection.m_ultimateReward.SetActive(false);
		collection.m_ultimateReward.AddComponent<BoxCollider>();
		collection.m_scrollableArea = Scroll(coralBay);
		collection.m_itemParent = collection.m_scrollableArea.contentContainer;
		collection.m_gameMapCollection = GameMap.CORALBAY;
		manager.m_collectionScrollContents[1] = coralBay.AddComponent<CollectionScrollContent>();
		manager.m_collectionScrollContents[1].m_scrollContentList = new List<tk2dUIScrollableArea> { collection.m_scrollableArea };

		// The Statistics tab has no zone buttons: one summary block and one block per map, all
		// under a single scroll content.
		StatisticContent statistics = scene.m_statistics = manager.m_contents[2].AddComponent<StatisticContent>();
		statistics.m_uiCamera = uiCamera;
		statistics.m_topUIBg = topUI;
		statistics.m_scrollableArea = Scroll(manager.m_contents[2]);
		statistics.m_OverallContent = Statistic(statistics.m_scrollableArea.contentContainer, "Overall");
		statistics.m_CoralBayContent = Statistic(statistics.m_scrollableArea.contentContainer, "CoralBay");
		statistics.m_HazardContent = Statistic(statistics.m_scrollableArea.contentContainer, "Hazard");
		statistics.m_FrozenContent = Statistic(statistics.m_scrollableArea.contentContainer, "Frozen");
		statistics.m_BlueholeContent = Statistic(statistics.m_scrollableArea.contentContainer, "Bluehole");

		scene.m_home = Child(root, "Home").AddComponent<tk2dUIItem>();
		// Home goes as a message to the root, where CollectionManager sits.
		scene.m_home.sendMessageTarget = root;
		scene.m_home.SendMessageOnClickMethodName = "Home";
		root.SetActive(true);
		return scene;
	}

	static CollectionListItem Card(CollectionScrollListItem list, int row, int card)
	{
		// Row and card are both 0-based: the row is a child of the list's item parent, and the
		// card is taken from that row's component.
		return list.m_itemParent.transform.GetChild(row).GetComponent<CollectionListRowItem>().GetCardAt(card);
	}

	static object Field(object target, string name)
	{
		// Finds public or private instance fields; if no field has that name, GetField returns
		// null and the call throws, failing the test.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	// presses each label (a queued GUILayout press, one frame each) and gives what `answer` reads after each; nothing is logged as an error
	List<string> Press(Func<string> answer, params string[] labels)
	{
		List<string> answers = new List<string>();
		// Errors are captured once for the whole sequence and checked together after the last
		// press.
		CaptureErrors();
		foreach (string label in labels)
		{
			// Each press is queued and taken up on the next frame, so the answer is read after
			// that single step.
			GUILayout.QueuePress(label);
			PlayerLoop.Step(1f / 60f);
			answers.Add(answer());
		}
		Assert.Equal("", Errors);
		return answers;
	}

	// a demo script on its own object, started
	static T Demo<T>() where T : MonoBehaviour
	{
		T demo = new GameObject(typeof(T).Name).AddComponent<T>();
		// One frame lets Start run, so the demo is set up before any press.
		PlayerLoop.Step(1f / 60f);
		return demo;
	}

	// a demo script started, each label pressed, and what its message `field` reads after each
	List<string> Answers<T>(string field, params string[] labels) where T : MonoBehaviour
	{
		T demo = Demo<T>();
		// The closure reads the field fresh after every press.
		return Press(() => (string)Field(demo, field), labels);
	}

	#endregion

	[Fact]
	public void Collection_ShowsKnownSpeciesFirst_MissionsAndStatistics_SwitchesTabs_AndGoesHome()
	{
		GameSystem gs = BootWithTransition();
		GameDataManager.AddFishKillData(GameMap.CORALBAY, "coral_fish_09", 3);	// Giant Grouper, special
		GameDataManager.AddFishKillData(GameMap.CORALBAY, "coral_fish_02", 5);	// Blue Tang, common
		GameDataManager.addPlayCount(GameMap.CORALBAY);
		ulong totalDepth;
		// Only the 120 m added to Coral Bay is checked; the total depth returned through out is
		// not used.
		GameDataManager.addDepthToMap(GameMap.CORALBAY, 120, out totalDepth);
		GameDataManager.addScoreToMap(GameMap.CORALBAY, 850, PowerType.SAW);
		GameDataManager.addScoreToMap(GameMap.HAZARD, 900, PowerType.NONE);
		// Reloading the menu creates fresh MainMenuScene objects, whose Collection button then
		// starts the change.
		LoadMenu();
		m_menu.collection.SimulateClick();
		RunUntilScene("Collection");
		// A further tenth of a second lets the lists build their rows.
		PlayerLoop.Run(0.1f);
		CollectionScene scene = m_collection;

		CollectionScrollListItem collection = scene.m_coralBayCollection;
		Assert.Equal(4, collection.m_itemParent.transform.childCount);		// 9 species, 3 a row, and the ultimate reward
		Assert.Equal(-2f, collection.m_itemParent.transform.GetChild(2).localPosition.y);	// rows a row's height apart, downward
		Assert.Equal(-4f, collection.m_itemParent.transform.GetChild(3).localPosition.y);	// the reward below the last row
		Assert.Equal("Blue Tang", Card(collection, 0, 0).m_mainFishTitle.text);
		Assert.Equal("Caught: 5", Card(collection, 0, 0).m_totalKill.text);
		Assert.Equal("Common", Card(collection, 0, 0).m_taggingText.text);
		Assert.Equal("Giant Grouper", Card(collection, 0, 1).m_mainFishTitle.text);
		Assert.Equal("Special", Card(collection, 0, 1).m_taggingText.text);
		// The third card in the first row is an uncaught species: unknown title, sprite drawn
		// black and no rarity tag.
		Assert.Equal("Unknown Species", Card(collection, 0, 2).m_mainFishTitle.text);
		Assert.Equal(Color.black, Card(collection, 0, 2).m_mainFish.color);
		Assert.False(Card(collection, 0, 2).m_tag.activeSelf);

		// The first mission row is expected to be the rare one, its first card showing the first
		// fish the mission system lists for that rarity.
		MissionListRowItem rareRow = scene.m_coralBayMissions.m_itemParent.transform.GetChild(0).GetComponent<MissionListRowItem>();
		string[] rareFish = GameDataManager.Mission.GetMissionFish(GameMap.CORALBAY, FishRarity.RARE);
		Assert.Equal("Rare", rareRow.m_tagText.text);
		Assert.Equal(rareFish[0], rareRow.m_totalCard[0].GetComponent<MissionFishCard>().m_fishSprite.CurrentSprite.name);

		StatisticContent statistics = scene.m_statistics;
		Assert.Equal("Coral Bay", statistics.m_CoralBayContent.title.text);
		// The overall block adds both catches, 3 + 5 = 8, along with the single dive and its 120
		// m.
		Assert.Equal("Fish caught: 8\nTotal depth: 120 m\nDives: 1\nQuests: 0\nMissions: 0", statistics.m_OverallContent.m_secondaryRecords.text);
		// Hazard's 900 beats Coral Bay's 850, so it ranks first; its NONE weapon shows as Basic
		// Mine, the SAW run comes second under the shop's weapon name, and the third slot is
		// empty.
		Assert.Equal("1. 900", statistics.m_OverallContent.m_topScores[0].text);
		Assert.Equal("Basic Mine", statistics.m_OverallContent.m_topWeapons[0].text);
		Assert.Equal(MonoSingleton<ShopSystem>.Instance.getWeaponDataFromType(PowerType.SAW).name, statistics.m_OverallContent.m_topWeapons[1].text);
		Assert.Equal("", statistics.m_OverallContent.m_topWeapons[2].text);

		// the zone picked on the Mission tab (open first) stays picked on the Collection tab; the open tab again does nothing
		CollectionManager manager = scene.m_manager;
		manager.m_buttonMaps[0].m_btns[2].SimulateClick();
		manager.m_btns[1].SimulateClick();
		PlayerLoop.Run(1f);
		// The Collection tab's map reports as PrevClick the zone picked on the Mission tab, and
		// that zone's content is the one shown.
		Assert.Equal(2, manager.m_buttonMaps[1].PrevClick);
		Assert.True(manager.m_buttonMaps[1].m_contents[2].activeSelf);
		Vector3 shown = manager.m_contents[1].transform.localPosition;
		Assert.True(Vector3.Distance(new Vector3(0, manager.m_navigationYPos, 6), shown) < 1e-3f);		// slid into place
		Assert.Equal(tk2dToggleButton.ButtonState.OFF, manager.m_btnToggles[0].m_currentState);		// the left tab's lamp is off
		manager.m_btns[1].SimulateClick();
		PlayerLoop.Run(1f);
		Assert.Equal(shown, manager.m_contents[1].transform.localPosition);

		// Home goes back to the menu in its map state, with the map's bottom UI active and
		// Collection recorded as the previous scene.
		scene.m_home.SimulateClick();
		RunUntilScene("MainMenu");
		Assert.Equal(MainMenuState.MAP, gs.MenuState);
		Assert.Equal(GameScene.COLLECTION, gs.PreviousScene);
		Assert.True(m_menu.control.m_mapUIBottom.activeSelf);
	}

	[Fact]
	public void Ads_ComeOnlyFromLevel3WithoutPremium_AndPauseAndResumeTalkToTheNotificationAgent()
	{
		// Capture starts before the boot, so an error from any ad or pause call fails the final
		// check.
		CaptureErrors();
		GameSystem gs = BootWithTransition();
		// Below level 3 the menu load must leave the pending ad flag as it was set.
		GameDataManager.PlayerLevel = 2;
		gs.m_showAds = true;		// as after the ADS_COUNT-th run

		LoadMenu();
		Assert.True(gs.m_showAds);

		// Premium double coins also keeps the ad pending, even at level 3.
		GameDataManager.PlayerLevel = 3;
		GameDataManager.PremiumDoubleCoin = PremiumRewardDoubleCoin.DOUBLE;
		LoadMenu();
		Assert.True(gs.m_showAds);

		// off Android Chartboost has nothing cached, so the AdMob interstitial period starts (and does nothing)
		GameDataManager.PremiumDoubleCoin = PremiumRewardDoubleCoin.NONE;
		LoadMenu();
		// At level 3 without premium the menu consumes the flag, and no interstitial from the
		// other provider was shown.
		Assert.False(gs.m_showAds);
		Assert.False(gs.m_chartboostShown);

		// Pausing and resuming the loop runs the pause hooks; the following half second must log
		// no error.
		PlayerLoop.Pause(true);
		PlayerLoop.Pause(false);
		PlayerLoop.Run(0.5f);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void AdmobDemo_EveryButtonAndChoiceReachesTheAgent_AndQuitQuits()
	{
		Demo<AdmobDemoScript>();

		// Each label is pressed on its own frame; the answers are ignored, and only the absence of
		// errors and the quit state matter.
		Press(() => "", "init Banner", "TOP_LEFT", "TOP", "TOP_RIGHT", "BOTTOM_RIGHT", "BOTTOM", "BOTTOM_LEFT", "CENTER",
			"HORIZONTAL", "VERTICAL", "BANNER", "SMART_BANNER", "delete Banner", "init Interstitial", "start Interstitial Period",
			"end Interstital Period");
		Assert.False(PlayerLoop.IsQuit);
		// Quit is pressed separately, so the quit flag can be checked as still false before it.
		Press(() => "", "Quit");
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void EllaniaDemo_ShowsThePluginUnavailableAnswers()
	{
		// Five answers, one read from m_msg after each press; every answer after the single dialog
		// box reports False.
		List<string> answers = Answers<EllaniaDemoScript>("m_msg",
			"create Single DialogBox", "create Dual DialogBox", "Has Notification?", "createNotification", "Quit");

		Assert.Equal(new[] { "Single Coming back!", "Dual Coming back: False", "Result: False", "Result: False", "Result: False" }, answers);
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void IAPDemo_InitQueryAndRestoreFail_SoThereIsNothingToBuy()
	{
		// Capture starts before the demo, so its starting frame's output joins the first press's
		// answer, because the buffer is only cleared after each press.
		StringWriter log = CaptureOutput();
		Demo<IAPDemo>();
		List<string> answers = Press(() => { string said = log.ToString().Trim(); log.GetStringBuilder().Clear(); return said; },
			"query Inventory", "Buy", "Restore Purchases", "Quit");

		// The first answer therefore holds both the start status line and the query result; Buy
		// and Quit print nothing, and restore fails.
		Assert.Equal(new[] {
			"IAP Status: False , Message: In-app purchase is not available.\nQuery Result: False , Message: In-app purchase is not available.",
			"",
			"RestorePurchasesReturn Result: False , Message: In-app purchase is not available.",
			"" }, answers);
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void ChartboostDemo_HasNothingCached()
	{
		// Quit does not change m_msg, so its answer repeats the message before it; the first label
		// leaves the message empty.
		List<string> answers = Answers<chartboostdemoscript>("m_msg",
			"init Banner", "has cached interstitials", "show interstitials", "show moregames", "Quit");

		Assert.Equal(new[] { "", "is Cached: False", "is Cached: False", "is Cached: False", "is Cached: False" }, answers);
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void GameServiceDemo_ShowsEachFailedAnswerOfTheAgent()
	{
		gameservicedemoscript demo = Demo<gameservicedemoscript>();
		// m_score is read before any press so that the expected submit message can include it.
		string score = (string)Field(demo, "m_score");

		List<string> answers = Press(() => (string)Field(demo, "m_message"),
			"signIn", "showDefaultLeaderboard", "showTest01Leaderboard", "showAchievementBoard", "Submit Score",
			"unlock Achievement1", "increment Achivement2", "reset Achivement", "Set Slot1 Data", "Get Slot1 Data", "Sign Out", "Quit");

		// The presses that give "" set m_message empty, replacing the message before them, as the
		// empty answers after Login and after the achievement messages show.
		Assert.Equal(new[] {
			"Login : False", "", "", "",
			"Submmiting Score: " + score + " to Leaderboard Id: YOUR_LEADERBOARD_ID is False",
			"Submitting Achievement to Id: YOUR_ACHIEVEMENT01_ID is False",
			"Submitting Achievement to Id: YOUR_ACHIEVEMENT02_ID is False",
			"", "",
			"Get Data from Cloud for Id: 0, status : False",
			"", "" }, answers);
		Assert.True(PlayerLoop.IsQuit);
	}
}
