/*
 * Drives the main menu through real scene loads and simulated input, then checks what the menu
 * objects, GameSystem and GameDataManager hold afterwards. The constructor registers
 * OnLevelLoaded, so each level load builds that scene's objects, and a MainMenu load stores its
 * new MainMenuScene in m_menu, which LoadMenu returns. A typical test boots, edits the save data,
 * and only then calls LoadMenu, because the menu reads that state as it opens. Press, DragRing and
 * PressEscape each advance PlayerLoop afterwards, so that tweens, popups and callbacks have
 * settled before the asserts run.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// The main menu (map and boost screens), its settings popup and the credits, reached through real scene loads:
// the scenes' objects are built when the loop loads them, with their inspector fields set.
public class MainMenuTests : GameTest
{
	/// <summary>
	/// Replaced by every MainMenu load, so after a reload it points to the new menu rather than the
	/// one a test loaded first.
	/// </summary>
	MainMenuScene m_menu;

	public MainMenuTests()
	{
		// Registered in the constructor so that every level load in every test passes through
		// OnLevelLoaded.
		UseScenes(OnLevelLoaded);
	}

	#region scenes

	// what each scene file would hold
	void OnLevelLoaded(int index)
	{
		// Scenes maps the loaded level index to its name; any scene not listed here, such as the
		// in-game zones, gets no objects from this callback.
		switch (Scenes[index])
		{
			case "MainMenu": m_menu = new MainMenuScene(); break;
			case "LoadingScene": new GameObject("SceneManager").AddComponent<SceneManager>(); break;
			case "Credit": new GameObject("Credit").AddComponent<CreditManager>(); break;
		}
	}

	// the splash's level change to the menu, opening on the map or (after "play again") on the boost screen
	MainMenuScene LoadMenu(MainMenuState state = MainMenuState.MAP, float seconds = 3f)
	{
		// Set before the load because the menu chooses between the map and the boost screen from
		// MenuState as it opens.
		GameSystem.Instance.MenuState = state;
		Application.LoadLevel("MainMenu");
		// Waits for the load itself, then runs the given seconds so that the opening animations
		// finish; J9's unlock test passes 0.5 so that its unlock is still playing.
		RunUntilScene("MainMenu");
		PlayerLoop.Run(seconds);
		return m_menu;
	}

	// a drag on the ring's collider: to the left turns it anticlockwise
	static void DragRing(MainMenuScene menu, float pixels)
	{
		// The ring's handlers read Input.mousePosition on each message, so the position is set
		// before each one: press at x 320, move by the given pixels, release. In the tests, -49
		// moves one slot anticlockwise, -240 moves five, and 97 moves two clockwise; the 4 seconds
		// let the ring turn and snap.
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
		// The 0.2 seconds let the click's handlers and short tweens run before the caller asserts.
		item.GetComponent<tk2dUIItem>().SimulateClick();
		PlayerLoop.Run(0.2f);
	}

	static void PressEscape(float seconds = 0.2f)
	{
		// Defaults to 0.2 seconds; callers pass more when the key starts a slide or a popup close.
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Run(seconds);
	}

	static T Shown<T>() where T : PopupBase
	{
		// Unity's FindObjectOfType returns only an active instance, so a hidden or destroyed popup
		// fails the assert, whose message names the missing type.
		T pop = Object.FindObjectOfType(typeof(T)) as T;
		Assert.True(pop != null, typeof(T).Name + " is not shown");
		return pop;
	}
	#endregion

	[Fact]
	public void J5_StartUp_ShowsTheZonesBadgeAndMapFromTheSave()
	{
		// Boot returns the GameSystem, and the save edits that follow must come before LoadMenu so
		// that the menu reads them.
		GameSystem gs = MainMenuScene.Boot();
		GameDataManager.PlayerLevel = 3;
		GameDataManager.setGameMapLevel(GameMap.HAZARD, GameMapLevel.NEW);
		// The total is discarded; 1234 meters later shows as "1,234m", with a thousands separator.
		GameDataManager.addDepthToMap(GameMap.CORALBAY, 1234, out _);
		gs.m_fishMap = GameMap.HAZARD;

		MainMenuScene menu = LoadMenu();

		Assert.Equal("Coral Bay", menu.zones[GameMap.CORALBAY].m_mapName.text);
		Assert.Equal("1,234m", menu.zones[GameMap.CORALBAY].m_bestDepthMeter.text);
		Assert.Equal("ui_map_flag_coralbay", menu.zones[GameMap.CORALBAY].m_mapflag.CurrentSprite.name);
		Assert.True(menu.zones[GameMap.HAZARD].m_newflag.activeSelf);
		Assert.Equal("ui_map_flag_frozen_locked", menu.zones[GameMap.FROZEN].m_mapflag.CurrentSprite.name);
		Assert.False(menu.zones[GameMap.FROZEN].m_bestDepthMeter.gameObject.activeSelf);
		Assert.False(menu.background.m_tutorialArrow.activeSelf);
		// The map character stands on the point of gs.m_fishMap (Hazard), not on Coral Bay, where
		// the depth was set.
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
		MainMenuScene.Boot();
		GameDataManager.setGameMapLevel(GameMap.HAZARD, GameMapLevel.UNLOCKED);
		MainMenuScene menu = LoadMenu();

		// 2.5 seconds cover the walk to the zone and the slide to the boost screen.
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
		Boot();		// a new player: the first-run tutorial to do
		MainMenuScene menu = LoadMenu();
		Assert.True(menu.background.m_tutorialArrow.activeSelf);
		// Hazard's trigger is disabled, leaving Coral Bay as the only zone that can be pressed on
		// a first run.
		Assert.False(menu.zones[GameMap.HAZARD].m_zoneTriggerCollider.enabled);

		menu.zoneButtons[GameMap.CORALBAY].SimulateClick();
		// No boost screen comes in between: the click leads straight to the zone scene.
		RunUntilScene("InGameZone_CoralBay");

		Assert.False(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW));
		Assert.Equal(GameMap.CORALBAY, GameSystem.Instance.m_fishMap);
		Assert.Equal(GameScene.CORALBAY, GameSystem.Instance.CurrentScene);
	}

	[Fact]
	public void J7_PressingALockedZone_OffersTheInstantUnlockWhichEndsUnpaid()
	{
		MainMenuScene.Boot();
		MainMenuScene menu = LoadMenu();

		menu.zoneButtons[GameMap.FROZEN].SimulateClick();
		PlayerLoop.Run(1f);

		// The popup must be active once the 1 second has run.
		PopupInstantUnlock popup = Shown<PopupInstantUnlock>();
		Assert.Contains("Frozen", popup.m_description.text);
		Assert.Equal("effect_no6", popup.m_levelNumber.m_digitAt1.CurrentSprite.name);
		// The unlock button carries the connection-failed string, and pressing it closes the popup
		// without changing the map level.
		Assert.Equal(StringTable.GetString((int)StringTable.GlobalText.CONNEXION_FAILED), popup.m_buttonInstantUnlockText.text);

		popup.m_buttonInstantUnlock.SimulateClick();
		PlayerLoop.Run(1f);

		// Unity overloads == so that a destroyed popup compares equal to null, which is why the
		// old reference can be tested this way.
		Assert.True(popup == null);
		Assert.Equal(GameMapLevel.LOCKED, GameDataManager.getMapLevel(GameMap.FROZEN));
		Assert.Equal("ui_map_flag_frozen_locked", menu.zones[GameMap.FROZEN].m_mapflag.CurrentSprite.name);
		// Nothing is left under the UI camera once the popup is gone.
		Assert.Equal(0, menu.uiCamera.transform.childCount);
		Assert.Equal(MainMenuState.MAP, GameSystem.Instance.MenuState);
	}

	[Fact]
	public void J8_TurningTheRing_SelectsAnUnlockedWeaponAndSnapsBackFromALockedOne()
	{
		GameSystem gs = MainMenuScene.Boot();
		// Spike is unlocked at level 2, which the ring later shows as "2"; Spin Blade, next on the
		// ring, stays locked.
		gs.SetMineSpriteLevel(PowerType.SPIKE, PowerLevel.LEVEL_2);
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);
		// The boost screen opens on the Basic Mine, with no power chosen.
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
		// Precision 0 compares the two angles rounded to whole degrees.
		Assert.Equal(spikeAngle, menu.ring.m_ring.transform.localEulerAngles.z, 0);
	}

	[Fact]
	public void J8_ALongTurn_StopsOnTheNearestSlot()
	{
		GameSystem gs = MainMenuScene.Boot();
		// Saw and Rolling Gun are unlocked; the drag must pass Rolling Gun and stop on Saw.
		gs.SetMineSpriteLevel(PowerType.SAW, PowerLevel.LEVEL_1);
		gs.SetMineSpriteLevel(PowerType.ROLLING_GUN, PowerLevel.LEVEL_1);
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);

		// five slots and a few degrees past the Basic Mine: the fifth weapon by level, the Saw
		DragRing(menu, -240);

		Assert.Equal(PowerType.SAW, gs.PowerType);
		Assert.Equal("Saw", menu.ring.m_mineName.text);
	}

	[Fact]
	public void J8_TurningBackPastTheBasicMine_ReachesTheLastWeapons()
	{
		GameSystem gs = MainMenuScene.Boot();
		gs.SetMineSpriteLevel(PowerType.NINJA_DART, PowerLevel.LEVEL_1);
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);

		// two slots clockwise: the ring's slots have been renumbered as they came round, the Basic Mine follows the Wing Boom
		DragRing(menu, 97);

		Assert.Equal(PowerType.NINJA_DART, gs.PowerType);
	}

	[Fact]
	public void J9_Boosts_SumTheChosenLayersAndFollowTheUnlockLevels()
	{
		GameSystem gs = MainMenuScene.Boot();
		// Level 5, a level-1 Burst tank and 1000 gold: enough for one boost but not for two.
		GameDataManager.PlayerLevel = 5;
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		GameDataManager.initGoldBank(1000);
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);
		// At level 5 the first shield layer is open and the second is still locked (the next test
		// shows it opens at level 8); the launcher needs Engine level 2.
		Assert.False(menu.shield.m_item1.GetComponent<BoostItem>().IsLocked());
		Assert.True(menu.shield.m_item2.GetComponent<BoostItem>().IsLocked());
		Assert.True(menu.launcher.m_item1.GetComponent<BoostItem>().IsLocked());

		// The first shield layer alone costs 800, at most 1000, so the total is drawn in the
		// enough-coin color.
		Press(menu.shield.m_item1);
		Assert.Equal(BoostLayer.LAYER_1, gs.ShieldLevel);
		Assert.Equal("800", menu.boosts.m_totalCostText.text);
		Assert.Equal(MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.ENOUGH_COIN), menu.boosts.m_totalCostText.color);

		// Adding the blaster's 400 gives 800 + 400 = 1200, more than the 1000 in the bank.
		Press(menu.blaster.m_item1);
		Assert.Equal(1200, gs.BoostItemCost);
		Assert.Equal(MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.NOT_ENOUGH_COIN), menu.boosts.m_totalCostText.color);

		// Pressing a chosen layer again clears it, leaving only the blaster's 400.
		Press(menu.shield.m_item1);
		Assert.Equal(BoostLayer.NONE, gs.ShieldLevel);
		Assert.Equal(400, gs.BoostItemCost);
	}

	[Fact]
	public void J9_ALockedLayer_ShowsWhatUnlocksItAndCostsNothing()
	{
		MainMenuScene.Boot();
		GameDataManager.PlayerLevel = 5;
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);

		// A locked layer only fills the subtitle with its unlock rule; nothing is selected and
		// nothing is charged.
		Press(menu.launcher.m_item1);
		Assert.Equal("Launcher unlocks at Engine level 2", menu.boosts.m_itemDescSubtitle.text);
		Press(menu.shield.m_item2);
		Assert.Equal("Shield unlocks at level 8", menu.boosts.m_itemDescSubtitle.text);

		Assert.Equal(BoostLayer.NONE, GameSystem.Instance.BoostType);
		Assert.Equal(BoostLayer.NONE, GameSystem.Instance.ShieldLevel);
		Assert.Equal(0, GameSystem.Instance.BoostItemCost);
	}

	[Fact]
	public void J9_ALayerUnlockedInTheShop_PlaysItsUnlockAndPlayWaitsForIt()
	{
		// The shop upgrade unlocks the blaster layer, and its unlock is played on the boost
		// screen; loading for only 0.5 seconds keeps it playing.
		MainMenuScene.Boot().SetShopUtilityItem(ShopUtility.BURST_TANK, PowerLevel.LEVEL_1);
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST, 0.5f);
		BoostItem blaster = menu.blaster.m_item1.GetComponent<BoostItem>();
		Assert.True(blaster.IsLocked());

		// Play is refused while the unlock plays, so the life count stays at 5.
		Press(menu.play.gameObject);
		Assert.Equal(5, GameDataManager.PlayerGameLife.NumberOfLife);

		// Two more seconds finish the unlock, after which Play spends one life.
		PlayerLoop.Run(2f);
		Assert.False(blaster.IsLocked());
		Press(menu.play.gameObject);
		Assert.Equal(4, GameDataManager.PlayerGameLife.NumberOfLife);
	}

	[Fact]
	public void J10_Play_TakesTheCostAndALifeSavesAndLoadsTheZone()
	{
		// Hazard is the zone that Play loads.
		MainMenuScene.Boot().m_fishMap = GameMap.HAZARD;
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);
		Press(menu.blaster.m_item1);

		Press(menu.play.gameObject);

		// The blaster layer's 400 has been taken from the bank that Boot set, leaving 1600.
		Assert.Equal(1600, GameDataManager.GoldEarnBank);
		Assert.Equal(4, GameDataManager.PlayerGameLife.NumberOfLife);
		Assert.Equal(MainMenuState.BOOST_TO_PLAY, GameSystem.Instance.MenuState);
		RunUntilScene("InGameZone_Hazard");
		// The first blaster layer shows up in the zone as MineUltimateLevel LAYER_1.
		Assert.Equal(BoostLayer.LAYER_1, GameSystem.Instance.MineUltimateLevel);
		// The save is one JSON object in PlayerPrefs under "MFSD", whose values are themselves
		// JSON strings, so each is checked by substring.
		Dictionary<string, string> save = JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayerPrefs.GetString("MFSD", "{}"));
		Assert.Contains("\"PlayerGoldBank\":1600", save["PSD"]);
		Assert.Contains("\"NumberOfLife\":4", save["PLSD"]);
	}

	[Fact]
	public void J10_Play_WithoutTheGoldOrALife_OpensThePopupToBuyThem()
	{
		MainMenuScene.Boot();
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		// 300 gold is below the blaster's 400, and there are no lives either.
		GameDataManager.initGoldBank(300);
		GameDataManager.PlayerGameLife.NumberOfLife = 0;
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);
		Press(menu.blaster.m_item1);

		// Missing gold is reported first, in the not-enough popup; the escape closes it.
		Press(menu.play.gameObject);
		Shown<PopUpNoEnough>();
		PressEscape(1f);

		Press(menu.blaster.m_item1);		// no boost now: it costs nothing
		Press(menu.play.gameObject);
		PlayerLoop.Run(1f);

		// Without the boost the cost is met, so the missing life is reported next, in the
		// buy-energy popup; gold is untouched and the menu stays loaded.
		Assert.Equal("0/5", menu.life.m_lifeNumberText.text);
		Assert.Equal("Energy Cap", Shown<PopupBuyEnergy>().m_energyCapItem.m_itemName.text);
		Assert.Equal(300, GameDataManager.GoldEarnBank);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void J11_Back_LeavesTheBoostScreen_ThenAsksToQuit_AndYesQuits()
	{
		MainMenuScene.Boot();
		MainMenuScene menu = LoadMenu(MainMenuState.BOOST);

		// From the boost screen, back slides to the map; 1.5 seconds let the slide finish.
		PressEscape(1.5f);
		Assert.Equal(MainMenuState.BOOST_TO_MAP, GameSystem.Instance.MenuState);
		Assert.False(menu.ring.gameObject.activeSelf);
		Assert.Equal(0f, menu.control.m_mapUIBottom.transform.localPosition.y, 3);

		// the quit dialog: the stand-in answers no, then the player's yes
		PressEscape();
		Assert.False(PlayerLoop.IsQuit);
		// The quit answer arrives as a message to the menu root; true ends the loop.
		menu.root.SendMessage("onQuitReturned", true);
		Assert.True(PlayerLoop.IsQuit);
	}

	[Fact]
	public void J11_Back_IsIgnoredWhileATransitionCoversTheScreen()
	{
		GameSystem gs = MainMenuScene.Boot();
		// The transition is added before the load so that the menu sees it.
		AddTransition(gs);
		LoadMenu(MainMenuState.BOOST);

		// While the transition object is active, escape leaves MenuState unchanged.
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
		MainMenuScene.Boot();
		MainMenuScene menu = LoadMenu();
		Press(menu.extra.gameObject);
		PopupSettings settings = Shown<PopupSettings>();
		GameObject buttons = settings.m_popMain;
		// The music plays on the AudioManager's MUSIC_1 child.
		AudioSource music = MonoSingleton<AudioManager>.Instance.transform.Find("MUSIC_1").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		// Both switches go off; GetInt defaults to 1, so reading 0 shows that 0 was written.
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
		// After the four buttons, exactly one object remains under the UI camera.
		Assert.Equal(1, menu.uiCamera.transform.childCount);

		// Escape closes the settings popup instead of opening the quit dialog.
		PressEscape(1f);
		Assert.True(settings == null);
		Assert.False(PlayerLoop.IsQuit);

		Press(menu.extra.gameObject);
		settings = Shown<PopupSettings>();
		// The sound switch still reads OFF when the popup is reopened.
		Assert.Equal("OFF", settings.m_textSoundToggle.text);
		buttons = settings.m_popMain;
		Press(buttons.transform.Find("Credit").gameObject);
		RunUntilScene("Credit");
		Assert.Equal(GameScene.CREDIT, GameSystem.Instance.CurrentScene);

		PlayerLoop.Reset();		// the next start keeps the switches
		Assert.False(MonoSingleton<AudioManager>.Instance.m_bgmOnOff || MonoSingleton<AudioManager>.Instance.m_sfxOnOff);
	}

	[Fact]
	public void Popups_OpenWithoutABlackBackground_AndADirectOneHidesAndCallsBack()
	{
		MainMenuScene.Boot();
		LoadMenu();
		// With no black background set, OpenPop must still show the popup.
		PopupSystem.Instance.m_popupSettings.m_popBlackBg = null;

		PopupBase settings = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.SETTINGS, PopInsertType.IMMEDIATE, PopUpMethod.DIRECT);
		PlayerLoop.Run(0.5f);
		Assert.True(settings.gameObject.activeSelf);

		bool hidden = false;
		// The callback runs once hiding is done, and the popup ends inactive.
		settings.HideThePop(() => hidden = true);
		PlayerLoop.Run(0.5f);
		Assert.True(hidden);
		Assert.False(settings.gameObject.activeSelf);
	}

	[Fact]
	public void J41_BackInTheCredits_GoesHomeToTheMap()
	{
		GameSystem gs = MainMenuScene.Boot();
		// The menu state is BOOST before going to the credits, yet back from the credits opens the
		// map.
		gs.MenuState = MainMenuState.BOOST;
		gs.LoadScene(GameScene.CREDIT);
		RunUntilScene("Credit");

		PressEscape();
		RunUntilScene("MainMenu");
		PlayerLoop.Run(1.5f);

		Assert.Equal(MainMenuState.MAP, gs.MenuState);
		// m_menu here is the menu built by the reload from the credits.
		Assert.Equal(Vector3.zero, m_menu.control.m_mapUITop.transform.localPosition);
	}
}
