/*
 * Drives the shop's menu scenes through the player loop and checks what the player sees and owns.
 * Scene boots the game once and builds by hand the cameras, the popup and unlock systems with
 * their popup prefabs, and the gold and gem toolkits. Shop builds the three-tab shop under an
 * inactive root, then activates it and steps one frame. The helpers below find rows by their shown
 * name, press buttons, send messages the way a UI item would, and read back which popup is in
 * front. Scene fills m_gameSystem, m_popups and the two toolkit texts that the tests read
 * afterwards, so both Shop and Restart go through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The Shop scene (tabs, weapon, utility and premium rows, free gold), the not-enough popups, the energy and the bank,
// each with the objects its scene holds, built by hand after the boot.
public class ShopTests : GameTest
{
	GameSystem m_gameSystem;
	PopupSystem m_popups;
	tk2dTextMesh m_goldText;
	tk2dTextMesh m_gemText;

	/// <summary>
	/// Each test starts from a reset loop with these four scenes loadable, and with the shop's
	/// starting page cleared.
	/// </summary>
	public ShopTests()
	{
		PlayerLoop.SetScenes("SplashScreen", "MainMenu", "Shop", "LoadingScene");
		PlayerLoop.Reset();
		CaptureErrors("Exception", "no receiver");		// an exception the loop logs and goes past fails the test
		// ShopSelectionPaging is a member of the type, not of an instance, so a page set by one
		// test would otherwise carry into the next one.
		GameSystem.ShopSelectionPaging = ShopSelectionPage.NONE;
	}

	#region scene

	/// <summary>
	/// Wires a clickable item the way the scene would: a press sends _method to _target by message,
	/// so the target must have a method of that name.
	/// </summary>
	static tk2dUIItem Button(GameObject _go, GameObject _target, string _method)
	{
		tk2dUIItem _item = _go.AddComponent<tk2dUIItem>();
		_item.sendMessageTarget = _target;
		_item.SendMessageOnClickMethodName = _method;
		return _item;
	}

	// a prefab: inactive, not part of the running scene
	static GameObject Prefab(string _name)
	{
		GameObject _go = new GameObject(_name);
		_go.SetActive(false);
		return _go;
	}

	// a shop row; its action button sends OnButtonActionClicked to it, an extending row's body OnClickedItem
	static T Row<T>(GameObject _go) where T : ShopListBaseItem
	{
		// Every row gets the same base parts. The type checks below are not exclusive, so a row
		// type that derives from several of these classes gets each matching set of extra parts.
		_go.AddComponent<BoxCollider>();
		T _row = _go.AddComponent<T>();
		_row.m_bg = _go.AddComponent<tk2dSlicedSprite>();
		_row.m_itemName = Add<tk2dTextMesh>(_go, "name");
		_row.m_itemSprite = Add<tk2dSprite>(_go, "portrait");
		_row.m_itemDesc = Add<tk2dTextMesh>(_go, "desc");
		_row.m_priceIcon = Add<tk2dSprite>(_go, "priceIcon");
		_row.m_priceText = Add<tk2dTextMesh>(_go, "price");
		_row.m_actionButtonObj = Child(_go, "action");
		_row.m_actionButtonObj.AddComponent<BoxCollider>();
		_row.m_actionButtonText = Add<tk2dTextMesh>(_row.m_actionButtonObj, "text");
		// The action button sends its message to the row object itself, so Press reaches the row's
		// own handler and not a manager.
		Button(_row.m_actionButtonObj, _go, "OnButtonActionClicked");
		if (_row is ShopListPremiumConsumableItem _pack)
			_pack.m_tagObj = Child(_go, "tag");
		if (_row is ShopListPremiumNonConsumableItem _owned)
			_owned.m_purchasedMask = Child(_go, "purchased");
		if (_row is ShopListItemExtend _extend)
		{
			// An extending row's whole body is also a button. The first test uses this to open one
			// row, which closes the other.
			Button(_go, _go, "OnClickedItem");
			_extend.m_openGO = Child(_go, "open");
			_extend.m_closedGO = Child(_go, "closed");
		}
		if (_row is ShopListInGameItem _inGame)
		{
			_inGame.m_itemLevelIndicator = new tk2dSprite[5];
			for (int i = 0; i < 5; i++)
				_inGame.m_itemLevelIndicator[i] = Add<tk2dSprite>(_go, "lamp" + i);
			_inGame.m_descPointer = Child(_go, "pointer");
			_inGame.m_maxLevelDisplayObject = Child(_go, "max");
			_inGame.m_newTag = Child(_go, "new");
		}
		return _row;
	}

	/// <summary>
	/// Builds the free-gold row, whose uiItem is its action button's item and whose closed part
	/// holds the items parent. The single ShopListFreeGoldItem prefab, whose own press sends
	/// onClick to itself, becomes the row's m_item. The free-gold test later finds four of these
	/// items under m_itemParent, each with its own icon.
	/// </summary>
	static ShopListPremiumFreeGoldItem FreeGold()
	{
		GameObject _go = Prefab("FreeGoldRow");
		ShopListPremiumFreeGoldItem _row = Row<ShopListPremiumFreeGoldItem>(_go);
		_row.m_uiItem = _row.m_actionButtonObj.GetComponent<tk2dUIItem>();
		_row.m_closedGO = Child(_go, "closed");
		_row.m_itemParent = Child(_row.m_closedGO, "items");
		GameObject _sub = Prefab("FreeGoldItem");
		_sub.AddComponent<BoxCollider>();
		ShopListFreeGoldItem _item = _sub.AddComponent<ShopListFreeGoldItem>();
		Button(_sub, _sub, "onClick");
		_item.m_uiIcon = Add<tk2dSprite>(_sub, "icon");
		_item.m_maskObject = Child(_sub, "mask");
		_item.m_moreGoldObjects = Child(_sub, "more");
		_item.m_priceText = Add<tk2dTextMesh>(_sub, "price");
		_item.m_descText = Add<tk2dTextMesh>(_sub, "desc");
		_row.m_item = _item;
		return _row;
	}

	/// <summary>
	/// Builds one scrolling list under the shop root with its row prefab. The scroll area's content
	/// container is the same object as m_itemParent, so the rows placed there scroll with the area
	/// and are what Row(shop, tab, name) searches.
	/// </summary>
	static T Tab<T>(GameObject _parent, tk2dCamera _uiCamera, ShopListBaseItem _item) where T : ShopListScrollItemBase
	{
		T _tab = Add<T>(_parent, typeof(T).Name);
		_tab.m_uiCamera = _uiCamera;
		_tab.m_topUIBg = Child(_tab.gameObject, "top");
		_tab.m_item = _item;
		_tab.m_itemParent = Child(_tab.gameObject, "content");
		_tab.m_scrollableArea = Add<tk2dUIScrollableArea>(_tab.gameObject, "scroll");
		_tab.m_scrollableArea.scrollBar = Add<tk2dUIScrollbar>(_tab.gameObject, "bar");
		_tab.m_scrollableArea.contentContainer = _tab.m_itemParent;
		return _tab;
	}

	// lists one pack; the popup listens to the pack's button itself
	static PopUpNoEnough NoEnough(string _name, ShopPremiumType _pack)
	{
		PopUpNoEnough _pop = PopupPrefab<PopUpNoEnough>(null, _name);
		_pop.m_consumableType = new[] { _pack };
		_pop.m_consumableItems = new[] { Row<ShopListPremiumConsumableItem>(Child(_pop.m_popMain, "pack")) };
		tk2dUIItem _button = _pop.m_consumableItems[0].m_actionButtonObj.GetComponent<tk2dUIItem>();
		// With an empty method name, a press of the pack's button no longer reaches the row's
		// OnButtonActionClicked set up by Row. Only the popup handles it, through
		// m_consumableButtons.
		_button.SendMessageOnClickMethodName = "";
		_pop.m_consumableButtons = new List<tk2dUIItem> { _button };
		return _pop;
	}

	/// <summary>
	/// Both unlock popups get a description and a three-digit level number. Only PopupInstantUnlock
	/// gets the unlock button, which sends OnClickInstantUnlock to the popup, and that button's
	/// price text.
	/// </summary>
	static T InstantUnlock<T>() where T : PopupInstantUnlockBasic
	{
		T _pop = PopupPrefab<T>(null);
		_pop.m_description = Add<tk2dTextMesh>(_pop.m_popMain, "desc");
		_pop.m_levelNumber = Add<ComboSpriteNumber>(_pop.m_popMain, "level");
		_pop.m_levelNumber.m_digitAt1 = Add<tk2dSprite>(_pop.m_levelNumber.gameObject, "d1");
		_pop.m_levelNumber.m_digitAt2 = Add<tk2dSprite>(_pop.m_levelNumber.gameObject, "d2");
		_pop.m_levelNumber.m_digitAt3 = Add<tk2dSprite>(_pop.m_levelNumber.gameObject, "d3");
		PopupInstantUnlock _iap = _pop as PopupInstantUnlock;
		if (_iap != null)
		{
			_iap.m_buttonInstantUnlock = Button(Child(_pop.m_popMain, "unlock"), _pop.gameObject, "OnClickInstantUnlock");
			_iap.m_buttonInstantUnlockText = Add<tk2dTextMesh>(_iap.m_buttonInstantUnlock.gameObject, "price");
		}
		return _pop;
	}

	// what every menu scene holds: cameras, the popup and unlock systems with their prefabs, the UI block layer and the toolkits
	void Scene()
	{
		// Boot runs only while no game system is held, so a test that calls Scene and then Shop
		// boots once. Restart clears the field to force a new boot.
		if (m_gameSystem == null)
			m_gameSystem = Boot();
		NewMainCamera();
		GameObject _uiCamera = new GameObject("UI Camera");
		_uiCamera.tag = LayerManager.tk2dUICameraTag;
		_uiCamera.AddComponent<tk2dCamera>();
		// The block layer prefab is named UIBlockLayer, the name that Blocked looks for under the
		// UI camera.
		new GameObject("PrefabManager").AddComponent<PrefabManager>().m_uiBlockLayer = Prefab("UIBlockLayer");

		m_popups = new GameObject("PopupSystem").AddComponent<PopupSystem>();
		// Each not-enough popup lists only the first pack of its currency. The tests expect Bag of
		// Coins in the coin popup and Pouch of Gems in the gem one.
		m_popups.m_popupBuyCoin = NoEnough("PopupBuyCoin", ShopPremiumType.COIN_PACK_1);
		m_popups.m_popupBuyGem = NoEnough("PopupBuyGem", ShopPremiumType.GEM_PACK_1);
		m_popups.m_popupInstantUnlock = InstantUnlock<PopupInstantUnlock>();
		m_popups.m_popupInstantUnlockBasic = InstantUnlock<PopupInstantUnlockBasic>();

		m_popups.m_popupBuyEnergy = PopupPrefab<PopupBuyEnergy>(null, "PopupBuyEnergy");
		m_popups.m_popupBuyEnergy.m_buyEnergyText = Add<tk2dTextMesh>(m_popups.m_popupBuyEnergy.m_popMain, "cost");
		m_popups.m_popupBuyEnergy.m_energyCapItem = Row<ShopListPremiumNonConsumableItem>(Child(m_popups.m_popupBuyEnergy.m_popMain, "cap"));

		UnlockSystem _unlock = new GameObject("UnlockSystem").AddComponent<UnlockSystem>();
		UnlockIAP _money = PopupPrefab<UnlockIAP>(null, "UnlockIAPMoney");
		_money.m_text = Add<tk2dTextMesh>(_money.m_popMain, "text");
		_unlock.m_unlockIAPMoney = _money;

		GameObject _gold = new GameObject("GoldBankToolkit");
		_gold.tag = "GoldUIToolkit";
		m_goldText = Add<tk2dTextMesh>(_gold, "text");
		_gold.AddComponent<GoldBankToolkit>().m_goldBankText = m_goldText;
		GameObject _gem = new GameObject("GemToolkit");
		// The gem toolkit's object is the parent of m_gemText, which is how the gem test reaches
		// it to send GoToShop.
		_gem.tag = "GemUIToolkit";
		m_gemText = Add<tk2dTextMesh>(_gem, "text");
		_gem.AddComponent<GemToolkit>().m_text = m_gemText;
	}

	// the game closed and started again on its save, with the menu scene's objects
	void Restart()
	{
		// Resetting the loop drops the scene. Clearing m_gameSystem makes Scene boot again from
		// the save, which is why the bank test saves first.
		PlayerLoop.Reset();
		m_gameSystem = null;
		Scene();
	}

	// the Shop scene: three tab buttons with their lamps, the three lists with their row prefabs
	ShopUIManager Shop()
	{
		// Scene is built only when no popups exist yet, so a test that already called Scene reuses
		// its objects.
		if (m_popups == null)
			Scene();
		tk2dCamera _uiCamera = GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag).GetComponent<tk2dCamera>();
		GameObject _root = new GameObject("Shop");
		// The root stays inactive while every part is attached. It is then activated and stepped
		// one frame, so the manager starts with all its fields set.
		_root.SetActive(false);
		ShopUIManager _shop = _root.AddComponent<ShopUIManager>();
		_shop.m_buttons = new List<tk2dUIItem>();
		// Three tab buttons: index 0 is weapons, 1 utility and 2 premium, the same order as
		// m_scrollListItems. Each toggle's off object is what LampOn reads.
		for (int i = 0; i < 3; i++)
		{
			GameObject _button = Child(_root, "tab" + i);
			_shop.m_buttons.Add(_button.AddComponent<tk2dUIItem>());
			_button.AddComponent<tk2dToggleUI>().m_object = Child(_button, "off");
			Add<tk2dSprite>(Child(Child(_button, "btn"), "lamp"), "img");
		}
		ShopListScrollItemPremiumTab _premium = Tab<ShopListScrollItemPremiumTab>(_root, _uiCamera, Row<ShopListPremiumConsumableItem>(Prefab("PackRow")));
		_premium.m_itemFreeGold = FreeGold();
		_premium.m_itemEnergyCap = Row<ShopListPremiumNonConsumableItem>(Prefab("EnergyCapRow"));
		_premium.m_itemDoubleCoins = Row<ShopListPremiumNonConsumableItem>(Prefab("DoubleCoinRow"));
		_shop.m_premiumTab = _premium;
		_shop.m_scrollListItems = new ShopListScrollItemBase[] {
			Tab<ShopListScrollItemWeaponTab>(_root, _uiCamera, Row<ShopListWeaponItem>(Prefab("WeaponRow"))),
			Tab<ShopListScrollItemUtilityTab>(_root, _uiCamera, Row<ShopListUtilityItem>(Prefab("UtilityRow"))),
			_premium };
		_shop.m_scrollListObjs = Array.ConvertAll(_shop.m_scrollListItems, _tab => _tab.gameObject);
		_root.SetActive(true);
		PlayerLoop.Step(1f / 60f);
		return _shop;
	}

	// the main menu's energy toolkit
	static LifeToolkit Lives()
	{
		// Built inactive like a prefab and activated once its texts are attached. One frame is
		// then stepped, so the first life count is already shown when this returns.
		GameObject _go = Prefab("LifeToolkit");
		_go.tag = "LifeUIToolkit";
		LifeToolkit _lives = _go.AddComponent<LifeToolkit>();
		_lives.m_timerText = Add<tk2dTextMesh>(_go, "timer");
		_lives.m_lifeNumberText = Add<tk2dTextMesh>(_go, "lives");
		_lives.m_timerClipSprite = Add<tk2dClippedSprite>(_go, "bar");
		_lives.m_refillEnergyEffect = Child(_go, "refill");
		_go.SetActive(true);
		PlayerLoop.Step(1f / 60f);
		return _lives;
	}

	static string Ago(double _seconds)
	{
		// Writes the save's clock format: UTC now minus the given seconds, as DateTime.ToBinary in
		// decimal.
		return DateTime.UtcNow.AddSeconds(-_seconds).ToBinary().ToString();
	}

	static T Row<T>(ShopUIManager _shop, int _tab, string _name) where T : ShopListBaseItem
	{
		// GetComponentsInChildren is called without includeInactive, so only active rows are
		// searched. The first row whose name text matches exactly is returned; no match throws, so
		// a missing row fails the test at once.
		foreach (T _row in _shop.m_scrollListItems[_tab].m_itemParent.GetComponentsInChildren<T>())
			if (_row.m_itemName.text == _name)
				return _row;
		throw new InvalidOperationException("no row " + _name);
	}

	static void Press(ShopListBaseItem _row)
	{
		// Clicks the action button that Row wired to OnButtonActionClicked, the row's buy or
		// upgrade press.
		_row.m_actionButtonObj.GetComponent<tk2dUIItem>().SimulateClick();
	}

	// what a tk2dUIItem's press sends to its target
	static void Send(GameObject _target, string _method)
	{
		// RequireReceiver makes a missing method log an error. The constructor captures "no
		// receiver" errors, so that error fails the test.
		_target.SendMessage(_method, null, SendMessageOptions.RequireReceiver);
	}

	// the layer that blocks the UI while the store or Facebook answers
	static bool Blocked()
	{
		// Matches by name prefix, so an instantiated copy with a suffix such as "(Clone)" also
		// counts as the block layer.
		foreach (Transform _child in GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag).GetComponentsInChildren<Transform>())
			if (_child.name.StartsWith("UIBlockLayer"))
				return true;
		return false;
	}

	static bool LampOn(ShopUIManager _shop, int _tab)
	{
		// A tab's lamp counts as lit when its toggle's off object is inactive.
		return !_shop.m_buttons[_tab].GetComponent<tk2dToggleUI>().m_object.activeSelf;
	}

	// the window the popup system shows in front, under the UI camera
	static T Shown<T>() where T : PopupBase
	{
		// The last popup in hierarchy order counts as the front one. Null means no popup of that
		// type is under the camera, which is how a closed popup is detected.
		T[] _pops = GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag).GetComponentsInChildren<T>();
		return _pops.Length > 0 ? _pops[_pops.Length - 1] : null;
	}

	#endregion

	[Fact]
	public void Shop_OpensOnTheNamedPage_TabsSwitch_AndAWeaponIsBoughtUpgradedThenRefused()
	{
		// The page is set before Shop builds the scene, so the shop opens on the utility tab (tab
		// 1). The shown list sits at x = -10 and a hidden one at 50.
		GameSystem.ShopSelectionPaging = ShopSelectionPage.UTILITY;
		ShopUIManager _shop = Shop();
		Assert.True(LampOn(_shop, 1));
		Assert.Equal(-10f, _shop.m_scrollListObjs[1].transform.localPosition.x);

		_shop.m_buttons[0].SimulateClick();
		// Each 0.6 s run lets the list slide finish.
		PlayerLoop.Run(0.6f);
		Assert.True(LampOn(_shop, 0));
		Assert.False(LampOn(_shop, 1));
		Assert.Equal(-10f, _shop.m_scrollListObjs[0].transform.localPosition.x, 3);
		Assert.Equal(50f, _shop.m_scrollListObjs[1].transform.localPosition.x, 3);
		_shop.m_buttons[0].SimulateClick();		// the page shown: nothing moves
		PlayerLoop.Run(0.6f);
		Assert.Equal(-10f, _shop.m_scrollListObjs[0].transform.localPosition.x, 3);

		ShopListWeaponItem _spike = Row<ShopListWeaponItem>(_shop, 0, "Spike");
		// Opening Spike shows its price. Opening Spin Blade then closes Spike, and reopening Spike
		// closes Spin Blade.
		_spike.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(_spike.m_closedGO.activeSelf);
		Assert.Equal("500", _spike.m_priceText.text);
		ShopListWeaponItem _spinBlade = Row<ShopListWeaponItem>(_shop, 0, "Spin Blade");
		_spinBlade.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.False(_spike.m_closedGO.activeSelf);
		_spike.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.False(_spinBlade.m_closedGO.activeSelf);

		Press(_spike);		// buy: 500 coins
		Press(_spike);		// upgrade: 1,000 coins
		Assert.Equal(PowerLevel.LEVEL_2, m_gameSystem.CheckMineSpriteUnlock(PowerType.SPIKE));
		Assert.Equal(PowerType.SPIKE, m_gameSystem.PowerType);
		// The 2,000 starting coins, less 500 and then 1,000, leave 500. The next upgrade price
		// shown is 2,000.
		Assert.Equal("500", m_goldText.text);
		Assert.Equal("2,000", _spike.m_priceText.text);

		// With 500 coins the 2,000 upgrade is refused: the level and the bank stay, and the coin
		// popup comes up with its pack.
		Press(_spike);
		PlayerLoop.Run(0.6f);
		Assert.Equal(PowerLevel.LEVEL_2, m_gameSystem.CheckMineSpriteUnlock(PowerType.SPIKE));
		Assert.Equal(500, GameDataManager.GoldEarnBank);
		Assert.Equal("Bag of Coins", Shown<PopUpNoEnough>().m_consumableItems[0].m_itemName.text);

		// Home leads to the main menu's map and clears the chosen page back to NONE.
		Send(_shop.gameObject, "Home");
		Assert.Equal(GameScene.MAIN_MENU, m_gameSystem.CurrentScene);
		Assert.Equal(MainMenuState.MAP, m_gameSystem.MenuState);
		Assert.Equal(ShopSelectionPage.NONE, GameSystem.ShopSelectionPaging);
	}

	[Fact]
	public void LockedWeapon_WithAStoreItem_OffersInstantUnlock_WhichEndsUnpaid()
	{
		ShopUIManager _shop = Shop();
		ShopListWeaponItem _sideBlade = Row<ShopListWeaponItem>(_shop, 0, "Side Blade");
		// A locked weapon shows its unlock level, Lv 4, where a price would be.
		Assert.Equal("Lv 4", _sideBlade.m_priceText.text);

		Press(_sideBlade);
		PlayerLoop.Run(0.6f);
		PopupInstantUnlock _popup = Shown<PopupInstantUnlock>();
		// With no store answer, the unlock button shows the connection-failed text. The level's
		// ones digit sprite ends in 4.
		Assert.Equal(StringTable.GetString((int) StringTable.GlobalText.CONNEXION_FAILED), _popup.m_buttonInstantUnlockText.text);
		Assert.EndsWith("4", _popup.m_levelNumber.m_digitAt1.CurrentSprite.name);

		// Unlocking without a store answer leaves the weapon locked and unequipped, closes the
		// popup and removes the block layer.
		_popup.m_buttonInstantUnlock.SimulateClick();
		PlayerLoop.Run(0.6f);
		Assert.Equal(PowerLevel.LOCKED, m_gameSystem.CheckMineSpriteUnlock(PowerType.SIDE_BLADE));
		Assert.Equal(PowerType.NONE, m_gameSystem.PowerType);
		Assert.Null(Shown<PopupInstantUnlock>());
		Assert.False(Blocked());
	}

	[Fact]
	public void Engine_UpgradesThroughItsFiveLevelsAtItsPrices_QueueingTheSpeedBurstUnlocks_AndALockedTankOnlyInforms()
	{
		ShopUIManager _shop = Shop();
		// 20,000 coins cover the five engine prices, 400 doubling up to 6,400: 12,400 in all,
		// leaving 7,600.
		GameDataManager.initGoldBank(20000);
		_shop.m_buttons[1].SimulateClick();
		ShopListUtilityItem _engine = Row<ShopListUtilityItem>(_shop, 1, "Engine");

		for (int i = 0; i < 5; i++)
			Press(_engine);

		Assert.Equal(PowerLevel.LEVEL_5, GameDataManager.EngineLevel);
		Assert.Equal(20000 - 400 - 800 - 1600 - 3200 - 6400, GameDataManager.GoldEarnBank);
		// At the top level the price shows table string 42 and the action button is hidden.
		Assert.Equal(StringTable.GetString(42), _engine.m_priceText.text);
		Assert.False(_engine.m_actionButtonObj.activeSelf);
		// The engine's upgrades queue two speed-burst unlocks in this order.
		Assert.Equal(new[] {
			new KeyValuePair<BoostType, BoostCategory>(BoostType.SPEED_BURST, BoostCategory.SELECTED_1),
			new KeyValuePair<BoostType, BoostCategory>(BoostType.SPEED_BURST, BoostCategory.SELECTED_2) }, m_gameSystem.getUnlockQueues());

		// The locked Burst Tank only opens the basic unlock popup. Nothing is charged beyond the
		// engine's 12,400.
		Press(Row<ShopListUtilityItem>(_shop, 1, "Burst Tank"));
		PlayerLoop.Run(0.6f);
		Assert.NotNull(Shown<PopupInstantUnlockBasic>());
		Assert.Equal(PowerLevel.LOCKED, GameDataManager.BurstTankLevel);
		Assert.Equal(20000 - 12400, GameDataManager.GoldEarnBank);
	}

	[Fact]
	public void PremiumRows_ShowTheOfflinePrice_GoToTheStoreWhichAnswersUnpaid()
	{
		// Opening on COIN lights the premium tab. GoToGem then scrolls the premium list to its
		// end, value 1.
		GameSystem.ShopSelectionPaging = ShopSelectionPage.COIN;
		ShopUIManager _shop = Shop();
		Assert.True(LampOn(_shop, 2));
		Send(_shop.gameObject, "GoToGem");
		Assert.Equal(1f, _shop.m_premiumTab.m_scrollableArea.Value);
		string _offline = StringTable.GetString((int) StringTable.GlobalText.CONNEXION_FAILED);
		string[] _rows = { "Bag of Coins", "Pouch of Gems", "Double Coins", "Energy Cap" };

		// Each premium row shows the offline text and is pressed, with one frame stepped between
		// presses.
		foreach (string _name in _rows)
		{
			ShopListPremiumItemBase _row = Row<ShopListPremiumItemBase>(_shop, 2, _name);
			Assert.Equal(_offline, _row.m_actionButtonText.text);
			Press(_row);
			PlayerLoop.Step(1f / 60f);
		}

		// The starting 2,000 coins and 5 gems are unchanged, double coins stays NONE and the
		// energy cap stays at its default. Nothing is granted unpaid.
		Assert.Equal(2000, GameDataManager.GoldEarnBank);
		Assert.Equal(5, GameDataManager.GemEarnBank);
		Assert.Equal(PremiumRewardDoubleCoin.NONE, GameDataManager.PremiumDoubleCoin);
		Assert.Equal(LIFE_DEDAULT_CAP, GameDataManager.PlayerGameLife.MaxNumberOfLife);
		Assert.False(Row<ShopListPremiumNonConsumableItem>(_shop, 2, "Energy Cap").m_purchasedMask.activeSelf);
		Assert.False(Blocked());
	}

	[Fact]
	public void FreeGold_TwitterAndYouTubeOpenTheirLinksAndPayOnceBackInFront_FacebookAndVideoPayNothing()
	{
		ShopUIManager _shop = Shop();
		_shop.m_buttons[2].SimulateClick();
		ShopListPremiumFreeGoldItem _freeGold = Row<ShopListPremiumFreeGoldItem>(_shop, 2, "Free Gold");
		// Pressing the free-gold row opens its closed part. The four items in it are keyed here by
		// icon sprite name.
		Press(_freeGold);
		Assert.True(_freeGold.m_closedGO.activeSelf);
		Dictionary<string, ShopListFreeGoldItem> _items = new Dictionary<string, ShopListFreeGoldItem>();
		foreach (ShopListFreeGoldItem _item in _freeGold.m_itemParent.GetComponentsInChildren<ShopListFreeGoldItem>())
			_items[_item.m_uiIcon.CurrentSprite.name] = _item;
		Assert.Equal(new[] { "ui_icon_free_fb", "ui_icon_free_twitter", "ui_icon_free_utube", "ui_icon_free_more" }, _items.Keys);

		// Clicking all four pays only the Twitter and YouTube amounts, at once, while the Twitter
		// mask is still off.
		foreach (ShopListFreeGoldItem _item in _items.Values)
			_item.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.Equal(2000 + FREE_GOLD_TWITTER + FREE_GOLD_UTUBE, GameDataManager.GoldEarnBank);
		Assert.False(_items["ui_icon_free_twitter"].m_maskObject.activeSelf);

		// Pausing and then unpausing stands for leaving the app and coming back. Half a second
		// later the paid items are masked with colliders off, and the bank is not paid again. The
		// text catches up to 3,000, so the two amounts together are 1,000. Facebook stays unpaid.
		PlayerLoop.Pause(true);
		PlayerLoop.Pause(false);
		PlayerLoop.Run(0.5f);
		Assert.Equal(2000 + FREE_GOLD_TWITTER + FREE_GOLD_UTUBE, GameDataManager.GoldEarnBank);
		Assert.Equal("3,000", m_goldText.text);
		Assert.True(_items["ui_icon_free_twitter"].m_maskObject.activeSelf);
		Assert.False(_items["ui_icon_free_twitter"].GetComponent<BoxCollider>().enabled);
		Assert.True(_items["ui_icon_free_utube"].m_maskObject.activeSelf);
		Assert.False(_items["ui_icon_free_fb"].m_maskObject.activeSelf);
		Assert.False(GameDataManager.getIsFreeGoldGive(FreeGoldType.FB_LOGIN));
		Assert.False(Blocked());
		Assert.NotNull(Shown<UnlockIAP>());
	}

	[Fact]
	public void FreeGold_FacebookLike_BackInFrontWithoutALike_DoesNotSendThePlayerToThePageAgain()
	{
		Scene();
		// Facebook login is marked as already given before the shop is built.
		GameDataManager.setFreeGoldGived(FreeGoldType.FB_LOGIN);
		ShopUIManager _shop = Shop();
		_shop.m_buttons[2].SimulateClick();
		ShopListPremiumFreeGoldItem _freeGold = Row<ShopListPremiumFreeGoldItem>(_shop, 2, "Free Gold");
		Press(_freeGold);
		_freeGold.m_itemParent.GetComponentsInChildren<ShopListFreeGoldItem>()[0].GetComponent<tk2dUIItem>().SimulateClick();
		// Output is captured only after the click, so only link openings from the two returns to
		// the front are counted.
		System.IO.StringWriter _log = CaptureOutput();

		for (int i = 0; i < 2; i++)
		{
			PlayerLoop.Pause(true);
			PlayerLoop.Pause(false);
			PlayerLoop.Run(0.5f);
		}
		// Splitting on the link gives n + 1 parts for n occurrences, so at most 2 parts means the
		// link appears at most once.
		Assert.True(_log.ToString().Split(EVMEVAN_FB_PROFILE_LINK).Length <= 2);		// the page opened once at most
		Assert.False(GameDataManager.getIsFreeGoldGive(FreeGoldType.FB_LIKE));
		Assert.False(Blocked());
	}

	[Fact]
	public void NotEnoughGems_OpensTheGemPopup_WhosePackGoesToTheStore_AndTheGemToolkitLeadsToTheShopsGemPage()
	{
		Scene();
		AddTransition(m_gameSystem);
		// Two gems are too few for the energy refill, as the gem popup coming up shows.
		GameDataManager.initGemBank(2);

		PopupBase _energy = m_popups.OpenPop(PopupSystem.PopupWindowType.BUY_ENERGY, PopInsertType.QUEUE, PopUpMethod.MOVE_TOP_CENTER);
		PlayerLoop.Run(0.6f);
		Send(_energy.gameObject, "OnClickedBuyEnergy");
		PlayerLoop.Run(0.6f);
		PopUpNoEnough _popup = Shown<PopUpNoEnough>();
		Assert.Equal("Pouch of Gems", _popup.m_consumableItems[0].m_itemName.text);
		// The pack goes to the store, which gives no answer: gems stay at 2 and the popup stays
		// open.
		_popup.m_consumableButtons[0].SimulateClick();
		PlayerLoop.Run(0.6f);
		Assert.Equal(2, GameDataManager.GemEarnBank);
		Assert.True(_popup.gameObject.activeSelf);

		// GoToShop is sent to the gem toolkit's object. Up to 120 frames are stepped until the
		// Shop level loads, and the shop then opens on the premium tab scrolled to its gem end.
		Send(m_gemText.transform.parent.gameObject, "GoToShop");
		for (int i = 0; i < 120 && Application.loadedLevelName != "Shop"; i++)
			PlayerLoop.Step(1f / 60f);
		Assert.Equal(GameScene.SHOP, m_gameSystem.CurrentScene);
		ShopUIManager _shop = Shop();
		Assert.True(LampOn(_shop, 2));
		Assert.Equal(1f, _shop.m_premiumTab.m_scrollableArea.Value);
	}

	[Fact]
	public void Energy_CatchesUpForTheTimeClosed_RegeneratesLive_GemsRefill_CapAndVideoGiveNothing()
	{
		Scene();
		GameDataManager.PlayerGameLife.NumberOfLife = 1;
		// One life with the clock 3 periods less 0.5 s ago: two periods are caught up (3/5) and
		// the third falls due 0.5 s later. After sleeping 0.6 s, one frame shows 4/5.
		GameDataManager.PlayerGameLife.LastTimerRecord = Ago(LIFE_REGENERATION_TIME_IN_SECONDS * 3 - 0.5);
		LifeToolkit _lives = Lives();
		Assert.Equal("3/5", _lives.m_lifeNumberText.text);

		System.Threading.Thread.Sleep(600);
		PlayerLoop.Step(1f / 60f);
		Assert.Equal("4/5", _lives.m_lifeNumberText.text);

		PopupBase _popup = m_popups.OpenPop(PopupSystem.PopupWindowType.BUY_ENERGY, PopInsertType.QUEUE, PopUpMethod.MOVE_TOP_CENTER);
		Send(_popup.gameObject, "OnClickedBuyEnergy");		// still coming in: not taken
		PlayerLoop.Run(0.6f);
		Assert.Equal(5, GameDataManager.GemEarnBank);
		// The cap purchase and the video give nothing here: the cap stays at its default and the
		// count stays 4/5.
		Send(_popup.gameObject, "OnClickedBuyCap");
		Send(_popup.gameObject, "OnClickedWatchVideo");
		Assert.Equal(LIFE_DEDAULT_CAP, GameDataManager.PlayerGameLife.MaxNumberOfLife);
		Assert.Equal("4/5", _lives.m_lifeNumberText.text);

		// Once the popup is in, the refill takes GEM_AMOUNT_REFILL gems, fills to 5/5 and stops
		// the timer at --:--. It also destroys the popup, which Unity's overloaded == then reports
		// as null.
		Send(_popup.gameObject, "OnClickedBuyEnergy");
		PlayerLoop.Run(0.6f);
		Assert.Equal(5 - GEM_AMOUNT_REFILL, GameDataManager.GemEarnBank);
		Assert.Equal("5/5", _lives.m_lifeNumberText.text);
		Assert.Equal("--:--", _lives.m_timerText.text);
		Assert.True(_popup == null);
	}

	[Fact]
	public void Energy_AfterALongTimeClosedStopsAtTheCap_AndAnUnreadableClockCountsFromNow()
	{
		Scene();
		GameDataManager.PlayerGameLife.NumberOfLife = 0;
		// Zero lives and 40 periods closed would give 40 refills, but the count stops at the 5/5
		// cap.
		GameDataManager.PlayerGameLife.LastTimerRecord = Ago(LIFE_REGENERATION_TIME_IN_SECONDS * 40);
		Assert.Equal("5/5", Lives().m_lifeNumberText.text);

		Restart();
		GameDataManager.PlayerGameLife.NumberOfLife = 2;
		// An unreadable clock logs "time tick load failed", keeps 2/5 and rewrites the record as
		// the current time, checked within 5 s.
		GameDataManager.PlayerGameLife.LastTimerRecord = "not a clock";
		LifeToolkit _lives = Lives();
		Assert.Equal("2/5", _lives.m_lifeNumberText.text);
		Assert.Contains("time tick load failed", Errors);
		long _record = Convert.ToInt64(GameDataManager.PlayerGameLife.LastTimerRecord);
		Assert.InRange((DateTime.UtcNow - DateTime.FromBinary(_record)).TotalSeconds, 0, 5);
	}

	[Fact]
	public void Bank_GainsAndSpendsShowInTheToolkits_ABiggerPriceIsRefused_AndBothSurviveARestart()
	{
		Scene();
		// The 2,000 starting coins plus 1,234 make 3,234. The 5 starting gems plus 20, less 7,
		// make 18. The 5,000-coin buy is refused and takes nothing.
		GameSystem.AddToBank(MissionRewardType.COIN, 1234);
		GameSystem.AddToBank(MissionRewardType.GEM, 20);
		Assert.True(GameSystem.BuyItemWith(MissionRewardType.GEM, 7));
		Assert.False(GameSystem.BuyItemWith(MissionRewardType.COIN, 5000));
		Assert.Equal("3,234", m_goldText.text);
		Assert.Equal("18", m_gemText.text);
		// Saving before the restart is what lets the new boot load these totals.
		m_gameSystem.GameSave.SaveGame();

		Restart();
		PlayerLoop.Step(1f / 60f);
		Assert.Equal("3,234", m_goldText.text);
		Assert.Equal("18", m_gemText.text);
	}
}
