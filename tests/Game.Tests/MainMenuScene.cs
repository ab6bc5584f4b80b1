/*
 * Builds the MainMenu scene by hand, wiring each inspector field a menu component reads to a child
 * object it creates. The constructor makes the cameras and an inactive root holding
 * MainMenuControl, sets the control's panels, then builds the map, the ring, the boosts, the
 * toolkits and the popups, and only then activates the root. The build order matters: BuildBoosts
 * gives the panel to ring, so BuildRing must run first, and BuildMap and BuildToolkits use the
 * panels set on the control beforehand. The public fields keep the pieces a test clicks or
 * inspects.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameTest;
using static GlobalDefination;

// The MainMenu scene as its file would hold it: map and boost screens, the weapon ring, the toolkits and the popup
// systems, with their inspector fields set. A test builds it when the loop loads "MainMenu" (PlayerLoop.LevelLoaded).
public class MainMenuScene
{
	/// <summary>
	/// root holds the whole menu; uiCamera carries the tk2d UI camera tag.
	/// </summary>
	public GameObject root, uiCamera;
	public MainMenuControl control;
	public BackgroundMenuControl background;
	/// <summary>
	/// Filled by Zone for each of the four maps, keyed by map id, so a test can reach a zone or
	/// click its button.
	/// </summary>
	public Dictionary<GameMap, ZoneButton> zones = new Dictionary<GameMap, ZoneButton>();
	public Dictionary<GameMap, tk2dUIItem> zoneButtons = new Dictionary<GameMap, tk2dUIItem>();
	public BadgeManager shopBadge;
	public MainMenuRingMine ring;
	public BoostPanelControl boosts;
	/// <summary>
	/// The first three boost categories are kept here; the fourth (TinyMine) is reachable only
	/// through the panel.
	/// </summary>
	public BoostItemCategory shield, blaster, launcher;
	public LifeToolkit life;
	public tk2dUIItem play, extra, collection;

	// booted (GameTest.Boot), a player past the first-run tutorial: the map's arrow led to Coral Bay once
	public static GameSystem Boot()
	{
		GameSystem gs = GameTest.Boot();
		TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.MAIN_MENU_ARROW, true);
		return gs;
	}

	public MainMenuScene()
	{
		NewMainCamera();
		uiCamera = new GameObject("UI Camera");
		uiCamera.tag = LayerManager.tk2dUICameraTag;

		root = new GameObject("MainMenu");
		// While the root is inactive, none of the components added under it run Awake or OnEnable.
		// They all start together once every field is wired.
		root.SetActive(false);
		control = root.AddComponent<MainMenuControl>();
		control.m_inputReceiver = Child(root, "InputReceiver");
		control.m_inputReceiver.AddComponent<BoxCollider>();
		control.m_boostUITop = Child(root, "BoostTop");
		control.m_boostUIBottom = Child(root, "BoostBottom");
		control.m_mapUITop = Child(root, "MapTop");
		control.m_mapUIBottom = Child(root, "MapBottom");
		control.m_weaponSelectionBg = Child(root, "WeaponSelectionBg").AddComponent<tk2dSprite>();

		// BuildBoosts writes ring.m_boostPanelControl, so it must come after BuildRing.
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
		// The background gets the root GameObject, not the MainMenuControl component.
		background.m_mainMenuControl = root;
		background.m_inputBlockCollider = Child(map, "InputBlock").AddComponent<BoxCollider>();
		background.m_mapChar = Child(map, "MapChar").AddComponent<tk2dSprite>();
		background.m_tutorialArrow = Child(map, "TutorialArrow");
		// the bottom bar: daily mission, shop (with its badge) and extras
		GameObject bar = control.m_mapUIBottom;
		background.m_dailyMissionButton = Child(bar, "DailyMission");
		// The same badge is also kept in shopBadge for tests.
		background.m_shopBadge = Badge(bar);
		shopBadge = background.m_shopBadge;
		extra = Button(bar, "Extra", map, "LoadExtra");
		collection = Button(bar, "Collection", map, "LoadCollection");

		// Each zone's character point is a world position, from Coral Bay low on the left up to
		// Blue Hole at the top right.
		background.m_coralBayZone = Zone(map, GameMap.CORALBAY, new Vector3(-5, -8, 0));
		background.m_hazardSeaZone = Zone(map, GameMap.HAZARD, new Vector3(5, -3, 0));
		background.m_frozenSeaZone = Zone(map, GameMap.FROZEN, new Vector3(-5, 4, 0));
		background.m_blueHoleZone = Zone(map, GameMap.BLUEHOLE, new Vector3(5, 9, 0));
	}

	static BadgeManager Badge(GameObject parent)
	{
		BadgeManager badge = Child(parent, "ShopBadge").AddComponent<BadgeManager>();
		badge.m_badgeObj = Child(badge.gameObject, "Badge");
		// Both the badge and the shine start hidden.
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
		// The sprite name comes from the map id in lower case, so CORALBAY gives
		// "ui_map_flag_coralbay".
		zone.m_mapflag.SetSprite("ui_map_flag_" + id.ToString().ToLower());
		zone.m_mapName = Text(go, "Name");
		zone.m_newflag = Child(go, "New");
		zone.m_mapCharPoint = Child(go, "CharPoint");
		zone.m_mapCharPoint.transform.position = point;
		zone.m_zoneTriggerCollider = go.AddComponent<BoxCollider>();
		zone.m_bestDepthMeter = Text(go, "BestDepth");
		// The button's click sends onClickedZone to the zone's own object, where the ZoneButton
		// sits.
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
		// The 14 x 14 collider covers the wheel; the triggers sit 6.3 units from the centre,
		// inside it.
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

		// The play character is given both the ring object and its MainMenuRingMine.
		MainMenuPlayChar playChar = Child(control.m_boostUIBottom, "PlayChar").AddComponent<MainMenuPlayChar>();
		playChar.m_ringObj = ringObj;
		playChar.m_ring = ring;
		control.m_ringMine = ring;
		control.m_playChar = playChar;
	}

	GameObject Trigger(GameObject ringObj, string name, float angle, string message)
	{
		GameObject go = Child(ringObj, name);
		// The angle is applied first so that Translate in Self space moves 6.3 along the rotated
		// up direction. At 0 the trigger ends up straight above the centre; at 165 it ends up at
		// about (-1.63, -6.09), low on the left.
		go.transform.localEulerAngles = new Vector3(0, 0, angle);
		go.transform.Translate(new Vector3(0, 6.3f, 0), Space.Self);
		// The rotation is reset afterwards, so only the position keeps the angle and the box
		// collider stays unrotated.
		go.transform.localEulerAngles = Vector3.zero;
		go.AddComponent<BoxCollider>().isTrigger = true;
		ColliderDetectionAdv forward = go.AddComponent<ColliderDetectionAdv>();
		// Each trigger names the ring object and the method to send to it.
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
		// The chained assignment keeps each category both on the panel and in this class's fields.
		boosts.m_shieldBoostCategory = shield = Category(panel, "Shield");
		boosts.m_blasterCategory = blaster = Category(panel, "Blaster");
		boosts.m_item3Category = launcher = Category(panel, "Launcher");
		boosts.m_item4Category = Category(panel, "TinyMine");
		// The ring only gets the panel here, once the panel exists.
		ring.m_boostPanelControl = boosts;
	}

	static BoostItemCategory Category(GameObject parent, string name)
	{
		BoostItemCategory category = Child(parent, name).AddComponent<BoostItemCategory>();
		// Each category has two layer items, each a clickable BoostItem with its frames, lock,
		// cost and animators.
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
		// Each toolkit gets its own tag (GoldUIToolkit, GemUIToolkit, LifeUIToolkit) along with
		// its text fields.
		gold.gameObject.tag = "GoldUIToolkit";
		gold.m_goldBankText = Text(gold.gameObject, "Text");
		GemToolkit gem = Child(top, "Gem").AddComponent<GemToolkit>();
		gem.gameObject.tag = "GemUIToolkit";
		gem.m_text = Text(gem.gameObject, "Text");
		life = Child(top, "Life").AddComponent<LifeToolkit>();
		life.gameObject.tag = "LifeUIToolkit";
		life.m_timerText = Text(life.gameObject, "Timer");
		life.m_lifeNumberText = Text(life.gameObject, "Lives");
		// The life timer is shown through a clipped sprite; the refill effect is a plain child.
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
		popups.m_popupBuyCoin = PopupPrefab<PopUpNoEnough>(prefabs);
		// The popup starts with empty, non-null item collections.
		popups.m_popupBuyCoin.m_consumableType = new ShopPremiumType[0];
		popups.m_popupBuyCoin.m_consumableItems = new ShopListPremiumConsumableItem[0];
		popups.m_popupBuyCoin.m_consumableButtons = new List<tk2dUIItem>();

		PopupBuyEnergy energy = PopupPrefab<PopupBuyEnergy>(prefabs);
		// Each popup's text and buttons are placed under its m_popMain.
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

		PopupInstantUnlock unlock = PopupPrefab<PopupInstantUnlock>(prefabs);
		unlock.m_description = Text(unlock.m_popMain, "Desc");
		unlock.m_buttonInstantUnlockText = Text(unlock.m_popMain, "Price");
		// The unlock button sends OnClickInstantUnlock to the popup's object.
		unlock.m_buttonInstantUnlock = Button(unlock.m_popMain, "Unlock", unlock.gameObject, "OnClickInstantUnlock");
		// The level number display: three digit sprites, a combo sprite and a shine, with m_main
		// pointing at its own object.
		ComboSpriteNumber level = Child(unlock.m_popMain, "Level").AddComponent<ComboSpriteNumber>();
		level.m_main = level.gameObject;
		level.m_digitAt1 = Child(level.gameObject, "Digit1").AddComponent<tk2dSprite>();
		level.m_digitAt2 = Child(level.gameObject, "Digit2").AddComponent<tk2dSprite>();
		level.m_digitAt3 = Child(level.gameObject, "Digit3").AddComponent<tk2dSprite>();
		level.m_comboSprite = Child(level.gameObject, "Combo").AddComponent<tk2dSprite>();
		level.m_shine = Child(level.gameObject, "Shine").AddComponent<tk2dSprite>();
		unlock.m_levelNumber = level;
		popups.m_popupInstantUnlock = unlock;

		PopupSettings settings = PopupPrefab<PopupSettings>(prefabs);
		settings.m_buttonMusicToggle = Toggle(settings.m_popMain, "Music");
		settings.m_buttonSoundToggle = Toggle(settings.m_popMain, "Sound");
		settings.m_textMusicToggle = Text(settings.m_popMain, "MusicText");
		settings.m_textSoundToggle = Text(settings.m_popMain, "SoundText");
		// One button for each of the eight settings methods, named after the method and sending it
		// to the popup's object.
		foreach (string method in new[] { "onToggleMusic", "onToggleSound", "RestorePurchase", "Leaderboard", "Achievement", "MoreGames", "Credit", "Done" })
			Button(settings.m_popMain, method, settings.gameObject, method);
		popups.m_popupSettings = settings;

		UnlockSystem unlocks = Child(root, "UnlockSystem").AddComponent<UnlockSystem>();
		unlocks.m_unlockIAPMoney = PopupPrefab<UnlockIAP>(prefabs);
		unlocks.m_unlockIAPMoney.m_text = Text(unlocks.m_unlockIAPMoney.m_popMain, "Text");
		// The mission popup system is added with no fields set.
		Child(root, "MissionPopupSystem").AddComponent<MissionPopupSystem>();

		PrefabManager prefabManager = Child(root, "PrefabManager").AddComponent<PrefabManager>();
		// The UI block layer is placed under the Prefabs object, beside the popup prefabs.
		prefabManager.m_uiBlockLayer = Child(prefabs, "UIBlockLayer");
	}
}
