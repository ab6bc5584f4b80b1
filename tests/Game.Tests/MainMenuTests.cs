using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The main menu (map and boost screens), its settings popup and the credits, reached through real scene loads:
// the scenes' objects are built when the loop loads them, with their inspector fields set.
public class MainMenuTests : GameTest
{
	static readonly string[] Scenes = { "SplashScreen", "MainMenu", "Shop", "LoadingScene", "InGameZone_CoralBay", "InGameZone_Hazard",
		"InGameZone_Frozen", "InGameZone_BlueHole", "Collection", "Credit" };

	Menu m_menu;

	public MainMenuTests()
	{
		PlayerLoop.SetScenes(Scenes);
		PlayerLoop.Reset();
		PlayerLoop.LevelLoaded += OnLevelLoaded;
	}

	public override void Dispose()
	{
		PlayerLoop.LevelLoaded -= OnLevelLoaded;
		base.Dispose();
	}

	#region scenes

	// what each scene file would hold
	void OnLevelLoaded(int index)
	{
		switch (Scenes[index])
		{
			case "MainMenu": m_menu = new Menu(); break;
			case "LoadingScene": new GameObject("SceneManager").AddComponent<SceneManager>(); break;
			case "Credit": new GameObject("Credit").AddComponent<CreditManager>(); break;
		}
	}

	// the SplashScreen scene's GameSystem, run until its data is loaded; a player past the first-run tutorial unless told otherwise
	static GameSystem Boot(bool tutorialDone = true)
	{
		GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
		for (int i = 0; i < 600 && !gs.m_isDataLoaded; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.True(gs.m_isDataLoaded);
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.MAIN_MENU_ARROW, tutorialDone);
		return gs;
	}

	// the splash's level change to the menu, opening on the map or (after "play again") on the boost screen
	Menu LoadMenu(MainMenuState state = MainMenuState.MAP, float seconds = 3f)
	{
		GameSystem.Instance.MenuState = state;
		Application.LoadLevel("MainMenu");
		RunUntilScene("MainMenu");
		PlayerLoop.Run(seconds);
		return m_menu;
	}

	static void RunUntilScene(string scene)
	{
		for (int i = 0; i < 600 && Application.loadedLevelName != scene; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static tk2dTextMesh Text(GameObject parent, string name) { return Child(parent, name).AddComponent<tk2dTextMesh>(); }

	static tk2dUIItem Button(GameObject parent, string name, GameObject target, string method)
	{
		tk2dUIItem item = Child(parent, name).AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	// a popup prefab: inactive, as a prefab is not part of the running scene
	static T Popup<T>(GameObject parent) where T : PopupBase
	{
		GameObject go = Child(parent, typeof(T).Name);
		go.SetActive(false);
		T pop = go.AddComponent<T>();
		pop.m_popBg = Child(go, "bg");
		pop.m_popMain = Child(go, "main");
		pop.m_popBlackBg = Child(go, "black").AddComponent<tk2dSprite>();
		return pop;
	}

	// a drag on the ring's collider: to the left turns it anticlockwise
	static void DragRing(Menu menu, float pixels)
	{
		GameObject ring = menu.ring.gameObject;
		Input.mousePosition = new Vector3(320, 300, 0);
		ring.SendMessage("OnMouseDown");
		Input.mousePosition = new Vector3(320 + pixels, 300, 0);
		ring.SendMessage("OnMouseDrag");
		ring.SendMessage("OnMouseUp");
		PlayerLoop.Run(4f);
	}

	static void Press(GameObject item)
	{
		item.GetComponent<tk2dUIItem>().SimulateClick();
		PlayerLoop.Run(0.2f);
	}

	static void PressEscape(float seconds = 0.2f)
	{
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Run(seconds);
	}

	// the GameSystem prefab's CameraTransition (its cover hidden between loads)
	static void AddTransition(GameSystem gs)
	{
		gs.m_transition = gs.gameObject.AddComponent<CameraTransition>();
		gs.m_transition.m_transitionObject = Child(gs.gameObject, "Cover");
		gs.m_transition.m_transitionObject.SetActive(false);
	}

	static T Shown<T>() where T : PopupBase
	{
		T pop = Object.FindObjectOfType(typeof(T)) as T;
		Assert.True(pop != null, typeof(T).Name + " is not shown");
		return pop;
	}

	// The MainMenu scene: map and boost screens, the weapon ring, the toolkits and the popup systems
	class Menu
	{
		public GameObject root, uiCamera;
		public MainMenuControl control;
		public BackgroundMenuControl background;
		public Dictionary<GameMap, ZoneButton> zones = new Dictionary<GameMap, ZoneButton>();
		public Dictionary<GameMap, tk2dUIItem> zoneButtons = new Dictionary<GameMap, tk2dUIItem>();
		public BadgeManager shopBadge;
		public MainMenuRingMine ring;
		public BoostPanelControl boosts;
		public BoostItemCategory shield, blaster, launcher;
		public LifeToolkit life;
		public tk2dUIItem play, extra;

		public Menu()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			uiCamera = new GameObject("UI Camera");
			uiCamera.tag = LayerManager.tk2dUICameraTag;

			root = new GameObject("MainMenu");
			root.SetActive(false);
			control = root.AddComponent<MainMenuControl>();
			control.m_inputReceiver = Child(root, "InputReceiver");
			control.m_inputReceiver.AddComponent<BoxCollider>();
			control.m_boostUITop = Child(root, "BoostTop");
			control.m_boostUIBottom = Child(root, "BoostBottom");
			control.m_mapUITop = Child(root, "MapTop");
			control.m_mapUIBottom = Child(root, "MapBottom");
			control.m_weaponSelectionBg = Child(root, "WeaponSelectionBg").AddComponent<tk2dSprite>();

			BuildMap();
			BuildRing();
			BuildBoosts();
			BuildToolkits();
			BuildPopups();
			root.SetActive(true);
		}

		void BuildMap()
		{
			GameObject map = Child(root, "Map");
			background = map.AddComponent<BackgroundMenuControl>();
			control.m_bgController = background;
			background.m_mainMenuControl = root;
			background.m_inputBlockCollider = Child(map, "InputBlock").AddComponent<BoxCollider>();
			background.m_mapChar = Child(map, "MapChar").AddComponent<tk2dSprite>();
			background.m_tutorialArrow = Child(map, "TutorialArrow");
			// the bottom bar: daily mission, shop (with its badge) and extras
			GameObject bar = control.m_mapUIBottom;
			background.m_dailyMissionButton = Child(bar, "DailyMission");
			background.m_shopBadge = Badge(bar);
			shopBadge = background.m_shopBadge;
			extra = Button(bar, "Extra", map, "LoadExtra");

			background.m_coralBayZone = Zone(map, GameMap.CORALBAY, new Vector3(-5, -8, 0));
			background.m_hazardSeaZone = Zone(map, GameMap.HAZARD, new Vector3(5, -3, 0));
			background.m_frozenSeaZone = Zone(map, GameMap.FROZEN, new Vector3(-5, 4, 0));
			background.m_blueHoleZone = Zone(map, GameMap.BLUEHOLE, new Vector3(5, 9, 0));
		}

		static BadgeManager Badge(GameObject parent)
		{
			BadgeManager badge = Child(parent, "ShopBadge").AddComponent<BadgeManager>();
			badge.m_badgeObj = Child(badge.gameObject, "Badge");
			badge.m_badgeObj.SetActive(false);
			badge.m_badgeText = Text(badge.m_badgeObj, "Count");
			badge.m_shineObj = Child(badge.gameObject, "Shine");
			badge.m_shineObj.SetActive(false);
			return badge;
		}

		ZoneButton Zone(GameObject map, GameMap id, Vector3 point)
		{
			GameObject go = Child(map, "Zone" + id);
			ZoneButton zone = go.AddComponent<ZoneButton>();
			zone.m_mapId = id;
			zone.m_mapflag = Child(go, "Flag").AddComponent<tk2dSprite>();
			zone.m_mapflag.SetSprite("ui_map_flag_" + id.ToString().ToLower());
			zone.m_mapName = Text(go, "Name");
			zone.m_newflag = Child(go, "New");
			zone.m_mapCharPoint = Child(go, "CharPoint");
			zone.m_mapCharPoint.transform.position = point;
			zone.m_zoneTriggerCollider = go.AddComponent<BoxCollider>();
			zone.m_bestDepthMeter = Text(go, "BestDepth");
			zoneButtons[id] = go.AddComponent<tk2dUIItem>();
			zoneButtons[id].sendMessageTarget = go;
			zoneButtons[id].SendMessageOnClickMethodName = "onClickedZone";
			zones[id] = zone;
			return zone;
		}

		// The ring turns around its centre; the pointer (wheel selection collider) is at its top, and two triggers
		// low on its left and right recycle the 12 slots over NONE and the 9 weapons.
		void BuildRing()
		{
			GameObject ringObj = Child(control.m_boostUIBottom, "Ring");
			ringObj.SetActive(false);
			ring = ringObj.AddComponent<MainMenuRingMine>();
			ringObj.AddComponent<BoxCollider>().size = new Vector3(14, 14, 1);
			ring.m_camera = new GameObject("Ring Camera").AddComponent<Camera>();
			ring.m_ring = Child(ringObj, "Wheel");
			ring.m_mineHolderContainer = Child(ring.m_ring, "Holders");
			ring.m_ringPlaceHolder = Child(ringObj, "PlaceHolder");
			ring.m_ringPlaceHolder.SetActive(false);
			GameObject mine = Child(ringObj, "Mine");
			mine.SetActive(false);
			mine.AddComponent<MineSelection>().m_bodySprite = mine.AddComponent<tk2dSprite>();
			mine.AddComponent<BoxCollider>();
			ring.m_mine = mine;
			ring.m_tailPointer = Child(ringObj, "TailPointer");
			ring.m_tailPointer.AddComponent<tk2dSprite>();
			ring.m_gear1 = Child(ringObj, "Gear1");
			ring.m_gear2 = Child(ringObj, "Gear2");
			ring.m_gear3 = Child(ringObj, "Gear3");
			ring.m_gear4 = Child(ringObj, "Gear4");
			ring.m_mainMenuControl = control;
			ring.m_mineName = Text(ringObj, "MineName");
			ring.m_mineLevel = Text(ringObj, "MineLevel");
			ring.m_wheelSelectionCollider = Trigger(ringObj, "WheelSelection", 0f, "OnWheelSelectionPointer");
			Trigger(ringObj, "RecycleLeft", 165f, "OnUpdateMineRingLeft");
			Trigger(ringObj, "RecycleRight", -165f, "OnUpdateMineRingRight");
			play = Button(control.m_boostUIBottom, "Play", ringObj, "Play");

			MainMenuPlayChar playChar = Child(control.m_boostUIBottom, "PlayChar").AddComponent<MainMenuPlayChar>();
			playChar.m_ringObj = ringObj;
			playChar.m_ring = ring;
			control.m_ringMine = ring;
			control.m_playChar = playChar;
		}

		GameObject Trigger(GameObject ringObj, string name, float angle, string message)
		{
			GameObject go = Child(ringObj, name);
			go.transform.localEulerAngles = new Vector3(0, 0, angle);
			go.transform.Translate(new Vector3(0, 6.3f, 0), Space.Self);
			go.transform.localEulerAngles = Vector3.zero;
			go.AddComponent<BoxCollider>().isTrigger = true;
			ColliderDetectionAdv forward = go.AddComponent<ColliderDetectionAdv>();
			forward.messagee = ringObj;
			forward.messageeFuncName = message;
			return go;
		}

		void BuildBoosts()
		{
			GameObject panel = Child(control.m_boostUITop, "Boosts");
			boosts = panel.AddComponent<BoostPanelControl>();
			boosts.m_itemDescTitle = Text(panel, "DescTitle");
			boosts.m_itemDescSubtitle = Text(panel, "DescSubtitle");
			boosts.m_totalCostText = Text(panel, "TotalCost");
			boosts.m_shopBadge = Badge(panel);
			boosts.m_shieldBoostCategory = shield = Category(panel, "Shield");
			boosts.m_blasterCategory = blaster = Category(panel, "Blaster");
			boosts.m_item3Category = launcher = Category(panel, "Launcher");
			boosts.m_item4Category = Category(panel, "TinyMine");
			ring.m_boostPanelControl = boosts;
		}

		static BoostItemCategory Category(GameObject parent, string name)
		{
			BoostItemCategory category = Child(parent, name).AddComponent<BoostItemCategory>();
			category.m_item1 = Item(category.gameObject, "Layer1");
			category.m_item2 = Item(category.gameObject, "Layer2");
			return category;
		}

		static GameObject Item(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<tk2dUIItem>();
			go.AddComponent<BoxCollider>();
			BoostItem item = go.AddComponent<BoostItem>();
			item.m_selectedFrame = Child(go, "Selected");
			item.m_unselectedLayer = Child(go, "Unselected");
			item.m_lockSprite = Child(go, "Lock").AddComponent<tk2dSprite>();
			item.m_costSprite = Text(go, "Cost");
			item.m_shineSpriteAnim = Child(go, "Shine").AddComponent<tk2dSpriteAnimator>();
			item.m_lcokSpriteAnim = Child(go, "Locker").AddComponent<tk2dSpriteAnimator>();
			return go;
		}

		void BuildToolkits()
		{
			GameObject top = control.m_mapUITop;
			GoldBankToolkit gold = Child(top, "Gold").AddComponent<GoldBankToolkit>();
			gold.gameObject.tag = "GoldUIToolkit";
			gold.m_goldBankText = Text(gold.gameObject, "Text");
			GemToolkit gem = Child(top, "Gem").AddComponent<GemToolkit>();
			gem.gameObject.tag = "GemUIToolkit";
			gem.m_text = Text(gem.gameObject, "Text");
			life = Child(top, "Life").AddComponent<LifeToolkit>();
			life.gameObject.tag = "LifeUIToolkit";
			life.m_timerText = Text(life.gameObject, "Timer");
			life.m_lifeNumberText = Text(life.gameObject, "Lives");
			life.m_timerClipSprite = Child(life.gameObject, "Clip").AddComponent<tk2dClippedSprite>();
			life.m_refillEnergyEffect = Child(life.gameObject, "Refill");
		}

		static tk2dToggleButton Toggle(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<tk2dSprite>();
			return go.AddComponent<tk2dToggleButton>();
		}

		void BuildPopups()
		{
			GameObject prefabs = Child(root, "Prefabs");
			PopupSystem popups = Child(root, "PopupSystem").AddComponent<PopupSystem>();
			popups.m_popupBuyCoin = Popup<PopUpNoEnough>(prefabs);
			popups.m_popupBuyCoin.m_consumableType = new ShopPremiumType[0];
			popups.m_popupBuyCoin.m_consumableItems = new ShopListPremiumConsumableItem[0];
			popups.m_popupBuyCoin.m_consumableButtons = new List<tk2dUIItem>();

			PopupBuyEnergy energy = Popup<PopupBuyEnergy>(prefabs);
			energy.m_buyEnergyText = Text(energy.m_popMain, "Cost");
			ShopListPremiumNonConsumableItem cap = Child(energy.m_popMain, "EnergyCap").AddComponent<ShopListPremiumNonConsumableItem>();
			cap.m_itemName = Text(cap.gameObject, "Name");
			cap.m_itemSprite = Child(cap.gameObject, "Sprite").AddComponent<tk2dSprite>();
			cap.m_itemDesc = Text(cap.gameObject, "Desc");
			cap.m_actionButtonText = Text(cap.gameObject, "Price");
			cap.m_actionButtonObj = Child(cap.gameObject, "Buy");
			cap.m_actionButtonObj.AddComponent<BoxCollider>();
			cap.m_purchasedMask = Child(cap.gameObject, "Purchased");
			energy.m_energyCapItem = cap;
			popups.m_popupBuyEnergy = energy;

			PopupInstantUnlock unlock = Popup<PopupInstantUnlock>(prefabs);
			unlock.m_description = Text(unlock.m_popMain, "Desc");
			unlock.m_buttonInstantUnlockText = Text(unlock.m_popMain, "Price");
			unlock.m_buttonInstantUnlock = Button(unlock.m_popMain, "Unlock", unlock.gameObject, "OnClickInstantUnlock");
			ComboSpriteNumber level = Child(unlock.m_popMain, "Level").AddComponent<ComboSpriteNumber>();
			level.m_main = level.gameObject;
			level.m_digitAt1 = Child(level.gameObject, "Digit1").AddComponent<tk2dSprite>();
			level.m_digitAt2 = Child(level.gameObject, "Digit2").AddComponent<tk2dSprite>();
			level.m_digitAt3 = Child(level.gameObject, "Digit3").AddComponent<tk2dSprite>();
			level.m_comboSprite = Child(level.gameObject, "Combo").AddComponent<tk2dSprite>();
			level.m_shine = Child(level.gameObject, "Shine").AddComponent<tk2dSprite>();
			unlock.m_levelNumber = level;
			popups.m_popupInstantUnlock = unlock;

			PopupSettings settings = Popup<PopupSettings>(prefabs);
			settings.m_buttonMusicToggle = Toggle(settings.m_popMain, "Music");
			settings.m_buttonSoundToggle = Toggle(settings.m_popMain, "Sound");
			settings.m_textMusicToggle = Text(settings.m_popMain, "MusicText");
			settings.m_textSoundToggle = Text(settings.m_popMain, "SoundText");
			foreach (string method in new[] { "onToggleMusic", "onToggleSound", "RestorePurchase", "Leaderboard", "Achievement", "MoreGames", "Credit", "Done" })
				Button(settings.m_popMain, method, settings.gameObject, method);
			popups.m_popupSettings = settings;

			UnlockSystem unlocks = Child(root, "UnlockSystem").AddComponent<UnlockSystem>();
			unlocks.m_unlockIAPMoney = Popup<UnlockIAP>(prefabs);
			unlocks.m_unlockIAPMoney.m_text = Text(unlocks.m_unlockIAPMoney.m_popMain, "Text");
			Child(root, "MissionPopupSystem").AddComponent<MissionPopupSystem>();

			PrefabManager prefabManager = Child(root, "PrefabManager").AddComponent<PrefabManager>();
			prefabManager.m_uiBlockLayer = Child(prefabs, "UIBlockLayer");
		}
	}

	#endregion

	[Fact]
	public void J5_StartUp_ShowsTheZonesBadgeAndMapFromTheSave()
	{
		GameSystem gs = Boot();
		GameDataManager.PlayerLevel = 3;
		GameDataManager.setGameMapLevel(GameMap.HAZARD, GameMapLevel.NEW);
		GameDataManager.addDepthToMap(GameMap.CORALBAY, 1234, out _);
		gs.m_fishMap = GameMap.HAZARD;

		Menu menu = LoadMenu();

		Assert.Equal("Coral Bay", menu.zones[GameMap.CORALBAY].m_mapName.text);
		Assert.Equal("1,234m", menu.zones[GameMap.CORALBAY].m_bestDepthMeter.text);
		Assert.Equal("ui_map_flag_coralbay", menu.zones[GameMap.CORALBAY].m_mapflag.CurrentSprite.name);
		Assert.True(menu.zones[GameMap.HAZARD].m_newflag.activeSelf);
		Assert.Equal("ui_map_flag_frozen_locked", menu.zones[GameMap.FROZEN].m_mapflag.CurrentSprite.name);
		Assert.False(menu.zones[GameMap.FROZEN].m_bestDepthMeter.gameObject.activeSelf);
		Assert.False(menu.background.m_tutorialArrow.activeSelf);
		Assert.Equal(menu.zones[GameMap.HAZARD].m_mapCharPoint.transform.position, menu.background.m_mapChar.transform.position);
		Assert.Equal(Vector3.zero, menu.control.m_mapUIBottom.transform.localPosition);
		Assert.True(menu.background.m_dailyMissionButton.activeSelf);
		Assert.True(Singleton<UnlockSystem>.Instance.HasAnyPopAppear());
		// level 3: Spike, Spin Blade, Exploder, the Engine and the Burst tank are new in the shop, and coins buy one
		Assert.Equal("5", menu.shopBadge.m_badgeText.text);
		Assert.True(menu.shopBadge.m_shineObj.activeSelf);
		Assert.Equal(ShopSelectionPage.WEAPON, menu.shopBadge.m_selection);
	}

	[Fact]
	public void J6_PressingAnUnlockedZone_WalksThereAndOpensTheBoostScreen()
	{
		Boot();
		GameDataManager.setGameMapLevel(GameMap.HAZARD, GameMapLevel.UNLOCKED);
		Menu menu = LoadMenu();

		menu.zoneButtons[GameMap.HAZARD].SimulateClick();
		PlayerLoop.Run(2.5f);

		Assert.Equal(menu.zones[GameMap.HAZARD].m_mapCharPoint.transform.position, menu.background.m_mapChar.transform.position);
		Assert.Equal(GameMap.HAZARD, GameSystem.Instance.m_fishMap);
		Assert.Equal(MainMenuState.MAP_TO_BOOST, GameSystem.Instance.MenuState);
		Assert.Equal(0f, menu.control.m_boostUIBottom.transform.localPosition.y, 3);
		Assert.True(menu.ring.gameObject.activeSelf);
		Assert.False(menu.background.m_inputBlockCollider.enabled);
		Assert.False(menu.background.m_dailyMissionButton.activeSelf);
	}

	[Fact]
	public void J6_FirstRun_OnlyCoralBayIsOpenAndItGoesStraightIntoTheDive()
	{
		Boot(tutorialDone: false);
		Menu menu = LoadMenu();
		Assert.True(menu.background.m_tutorialArrow.activeSelf);
		Assert.False(menu.zones[GameMap.HAZARD].m_zoneTriggerCollider.enabled);

		menu.zoneButtons[GameMap.CORALBAY].SimulateClick();
		RunUntilScene("InGameZone_CoralBay");

		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW));
		Assert.Equal(GameMap.CORALBAY, GameSystem.Instance.m_fishMap);
		Assert.Equal(GameScene.CORALBAY, GameSystem.Instance.CurrentScene);
	}

	[Fact]
	public void J7_PressingALockedZone_OffersTheInstantUnlockWhichEndsUnpaid()
	{
		Boot();
		Menu menu = LoadMenu();

		menu.zoneButtons[GameMap.FROZEN].SimulateClick();
		PlayerLoop.Run(1f);

		PopupInstantUnlock popup = Shown<PopupInstantUnlock>();
		Assert.Contains("Frozen", popup.m_description.text);
		Assert.Equal("effect_no6", popup.m_levelNumber.m_digitAt1.CurrentSprite.name);
		Assert.Equal(StringTable.GetString((int)StringTable.GlobalText.CONNEXION_FAILED), popup.m_buttonInstantUnlockText.text);

		popup.m_buttonInstantUnlock.SimulateClick();
		PlayerLoop.Run(1f);

		Assert.True(popup == null);
		Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(GameMap.FROZEN));
		Assert.Equal("ui_map_flag_frozen_locked", menu.zones[GameMap.FROZEN].m_mapflag.CurrentSprite.name);
		Assert.Equal(0, menu.uiCamera.transform.childCount);
		Assert.Equal(MainMenuState.MAP, GameSystem.Instance.MenuState);
	}

	[Fact]
	public void J8_TurningTheRing_SelectsAnUnlockedWeaponAndSnapsBackFromALockedOne()
	{
		GameSystem gs = Boot();
		gs.SetMineSpriteLevel(PowerType.SPIKE, PowerLevel.LEVEL_2);
		Menu menu = LoadMenu(MainMenuState.BOOST);
		Assert.Equal(PowerType.NONE, gs.PowerType);
		Assert.Equal("Basic Mine", menu.ring.m_mineName.text);
		Assert.Equal("tail_02", menu.ring.m_tailPointer.GetComponent<tk2dSprite>().CurrentSprite.name);

		DragRing(menu, -49);

		Assert.Equal(PowerType.SPIKE, gs.PowerType);
		Assert.Equal("Spike", menu.ring.m_mineName.text);
		Assert.Equal("2", menu.ring.m_mineLevel.text);
		float spikeAngle = menu.ring.m_ring.transform.localEulerAngles.z;

		// the same drag again reaches Spin Blade, still locked: the ring turns back to Spike
		DragRing(menu, -49);

		Assert.Equal(PowerType.SPIKE, gs.PowerType);
		Assert.Equal("Spike", menu.ring.m_mineName.text);
		Assert.Equal(spikeAngle, menu.ring.m_ring.transform.localEulerAngles.z, 0);
	}

	[Fact]
	public void J8_ALongTurn_StopsOnTheNearestSlot()
	{
		GameSystem gs = Boot();
		gs.SetMineSpriteLevel(PowerType.SAW, PowerLevel.LEVEL_1);
		gs.SetMineSpriteLevel(PowerType.ROLLING_GUN, PowerLevel.LEVEL_1);
		Menu menu = LoadMenu(MainMenuState.BOOST);

		// five slots and a few degrees past the Basic Mine: the fifth weapon by level, the Saw
		DragRing(menu, -240);

		Assert.Equal(PowerType.SAW, gs.PowerType);
		Assert.Equal("Saw", menu.ring.m_mineName.text);
	}

	[Fact]
	public void J8_TurningBackPastTheBasicMine_ReachesTheLastWeapons()
	{
		GameSystem gs = Boot();
		gs.SetMineSpriteLevel(PowerType.NINJA_DART, PowerLevel.LEVEL_1);
		Menu menu = LoadMenu(MainMenuState.BOOST);

		// two slots clockwise: the ring's slots have been renumbered as they came round, the Basic Mine follows the Wing Boom
		DragRing(menu, 97);

		Assert.Equal(PowerType.NINJA_DART, gs.PowerType);
	}

	[Fact]
	public void J9_Boosts_SumTheChosenLayersAndFollowTheUnlockLevels()
	{
		GameSystem gs = Boot();
		GameDataManager.PlayerLevel = 5;
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		GameDataManager.initGoldBank(1000);
		Menu menu = LoadMenu(MainMenuState.BOOST);
		Assert.False(menu.shield.m_item1.GetComponent<BoostItem>().IsLocked());
		Assert.True(menu.shield.m_item2.GetComponent<BoostItem>().IsLocked());
		Assert.True(menu.launcher.m_item1.GetComponent<BoostItem>().IsLocked());

		Press(menu.shield.m_item1);
		Assert.Equal(BoostLayer.LAYER_1, gs.ShieldLevel);
		Assert.Equal("800", menu.boosts.m_totalCostText.text);
		Assert.Equal(MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.ENOUGH_COIN), menu.boosts.m_totalCostText.color);

		Press(menu.blaster.m_item1);
		Assert.Equal(1200, gs.BoostItemCost);
		Assert.Equal(MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.NOT_ENOUGH_COIN), menu.boosts.m_totalCostText.color);

		Press(menu.shield.m_item1);
		Assert.Equal(BoostLayer.NONE, gs.ShieldLevel);
		Assert.Equal(400, gs.BoostItemCost);
	}

	[Fact]
	public void J9_ALockedLayer_ShowsWhatUnlocksItAndCostsNothing()
	{
		Boot();
		GameDataManager.PlayerLevel = 5;
		Menu menu = LoadMenu(MainMenuState.BOOST);

		Press(menu.launcher.m_item1);
		Assert.Equal("Launcher unlocks at level 2", menu.boosts.m_itemDescSubtitle.text);
		Press(menu.shield.m_item2);
		Assert.Equal("Shield unlocks at level 8", menu.boosts.m_itemDescSubtitle.text);

		Assert.Equal(BoostLayer.NONE, GameSystem.Instance.BoostType);
		Assert.Equal(BoostLayer.NONE, GameSystem.Instance.ShieldLevel);
		Assert.Equal(0, GameSystem.Instance.BoostItemCost);
	}

	[Fact]
	public void J9_ALayerUnlockedInTheShop_PlaysItsUnlockAndPlayWaitsForIt()
	{
		Boot().SetShopUtilityItem(ShopUtility.BURST_TANK, PowerLevel.LEVEL_1);
		Menu menu = LoadMenu(MainMenuState.BOOST, 0.5f);
		BoostItem blaster = menu.blaster.m_item1.GetComponent<BoostItem>();
		Assert.True(blaster.IsLocked());

		Press(menu.play.gameObject);
		Assert.Equal(5, GameDataManager.PlayerGameLife.NumberOfLife);

		PlayerLoop.Run(2f);
		Assert.False(blaster.IsLocked());
		Press(menu.play.gameObject);
		Assert.Equal(4, GameDataManager.PlayerGameLife.NumberOfLife);
	}

	[Fact]
	public void J10_Play_TakesTheCostAndALifeSavesAndLoadsTheZone()
	{
		Boot().m_fishMap = GameMap.HAZARD;
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		Menu menu = LoadMenu(MainMenuState.BOOST);
		Press(menu.blaster.m_item1);

		Press(menu.play.gameObject);

		Assert.Equal(1600, GameDataManager.GoldEarnBank);
		Assert.Equal(4, GameDataManager.PlayerGameLife.NumberOfLife);
		Assert.Equal(MainMenuState.BOOST_TO_PLAY, GameSystem.Instance.MenuState);
		RunUntilScene("InGameZone_Hazard");
		Assert.Equal(BoostLayer.LAYER_1, GameSystem.Instance.MineUltimateLevel);
		Dictionary<string, string> save = JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayerPrefs.GetString("MFSD", "{}"));
		Assert.Contains("\"PlayerGoldBank\":1600", save["PSD"]);
		Assert.Contains("\"NumberOfLife\":4", save["PLSD"]);
	}

	[Fact]
	public void J10_Play_WithoutTheGoldOrALife_OpensThePopupToBuyThem()
	{
		Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		GameDataManager.initGoldBank(300);
		GameDataManager.PlayerGameLife.NumberOfLife = 0;
		Menu menu = LoadMenu(MainMenuState.BOOST);
		Press(menu.blaster.m_item1);

		Press(menu.play.gameObject);
		Shown<PopUpNoEnough>();
		PressEscape(1f);

		Press(menu.blaster.m_item1);		// no boost now: it costs nothing
		Press(menu.play.gameObject);
		PlayerLoop.Run(1f);

		Assert.Equal("0/5", menu.life.m_lifeNumberText.text);
		Assert.Equal("Energy Cap", Shown<PopupBuyEnergy>().m_energyCapItem.m_itemName.text);
		Assert.Equal(300, GameDataManager.GoldEarnBank);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void J11_Back_LeavesTheBoostScreen_ThenAsksToQuit_AndYesQuits()
	{
		Boot();
		Menu menu = LoadMenu(MainMenuState.BOOST);

		PressEscape(1.5f);
		Assert.Equal(MainMenuState.BOOST_TO_MAP, GameSystem.Instance.MenuState);
		Assert.False(menu.ring.gameObject.activeSelf);
		Assert.Equal(0f, menu.control.m_mapUIBottom.transform.localPosition.y, 3);

		// the quit dialog: the stand-in answers no, then the player's yes
		PressEscape();
		Assert.False(PlayerLoop.IsQuit);
		menu.root.SendMessage("onQuitReturned", true);
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void J11_Back_IsIgnoredWhileATransitionCoversTheScreen()
	{
		GameSystem gs = Boot();
		AddTransition(gs);
		LoadMenu(MainMenuState.BOOST);

		gs.m_transition.m_transitionObject.SetActive(true);
		PressEscape();
		Assert.Equal(MainMenuState.BOOST, gs.MenuState);

		gs.m_transition.m_transitionObject.SetActive(false);
		PressEscape();
		Assert.Equal(MainMenuState.BOOST_TO_MAP, gs.MenuState);
	}

	[Fact]
	public void J24_Settings_SwitchesSoundsRestoresAndOpensTheCredits()
	{
		Boot();
		Menu menu = LoadMenu();
		Press(menu.extra.gameObject);
		PopupSettings settings = Shown<PopupSettings>();
		GameObject buttons = settings.m_popMain;
		AudioSource music = MonoSingleton<AudioManager>.Instance.transform.Find("MUSIC_1").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		Press(buttons.transform.Find("onToggleMusic").gameObject);
		Press(buttons.transform.Find("onToggleSound").gameObject);
		Assert.False(music.isPlaying);
		Assert.Equal("OFF", settings.m_textMusicToggle.text);
		Assert.Equal(tk2dToggleButton.ButtonState.OFF, settings.m_buttonSoundToggle.m_currentState);
		Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.MUSIC_PREF_KEY, 1));
		Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.SOUND_PREF_KEY, 1));

		// the restore fails (no store here): its message closes at once and the processing layer goes
		foreach (string method in new[] { "RestorePurchase", "Leaderboard", "Achievement", "MoreGames" })
			Press(buttons.transform.Find(method).gameObject);
		Assert.Equal(1, menu.uiCamera.transform.childCount);

		PressEscape(1f);
		Assert.True(settings == null);
		Assert.False(PlayerLoop.IsQuit);

		Press(menu.extra.gameObject);
		settings = Shown<PopupSettings>();
		Assert.Equal("OFF", settings.m_textSoundToggle.text);
		buttons = settings.m_popMain;
		Press(buttons.transform.Find("Credit").gameObject);
		RunUntilScene("Credit");
		Assert.Equal(GameScene.CREDIT, GameSystem.Instance.CurrentScene);
	}

	[Fact]
	public void J41_BackInTheCredits_GoesHomeToTheMap()
	{
		GameSystem gs = Boot();
		gs.MenuState = MainMenuState.BOOST;
		gs.LoadScene(GameScene.CREDIT);
		RunUntilScene("Credit");

		PressEscape();
		RunUntilScene("MainMenu");
		PlayerLoop.Run(1.5f);

		Assert.Equal(MainMenuState.MAP, gs.MenuState);
		Assert.Equal(Vector3.zero, m_menu.control.m_mapUITop.transform.localPosition);
	}
}
