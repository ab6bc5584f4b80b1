/*
 * This file builds a whole InGameZone scene in code so tests can run real gameplay. The static
 * Boot must run first, because BuildLevel reads FishManager and GameSystem.Instance for the
 * current map's fish names. The constructor then fills the hierarchy in a fixed order: BuildPlayer
 * reads m_camera, so BuildCameras comes before it. Every Build method hangs prefabs under the
 * inactive m_prefabs holder through Prefab. After construction the public fields give tests direct
 * handles on each system. Run and RunUntil step the loop at 60 frames a second, and Spawn takes
 * creatures from the pooling manager.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameTest;
using static GlobalDefination;

// An InGameZone scene as Unity would load it (jobs.md section 5): the objects are made inactive with their inspector
// fields set, then activated together, so Awake, Start and the script execution order run as in a scene load.
// Prefabs sit under an inactive holder: active themselves, so their copies come out active, but never running.
//
// Use: InGameScene.Boot() (GameSystem and its data), set the run's choices (engine, boosts, weapon, map), then
// new InGameScene(beforeLoad) and Run(). beforeLoad sets what a test adds before the load: weapon prefabs on m_powers
// (made with Prefab), fish in the zones (empty, so only the fish a test places with Spawn swim). Boot marks the
// tutorials done, so the mine is thrown at Start and dives; m_touch presses for the player (burst: SimulateDown).
public class InGameScene
{
	public const float DIVE_SPEED = -2f;	// inspector speeds, times m_speedMul (m/s)
	public const float BURST_SPEED = -3f;
	public const float FLOAT_SPEED = 2f;
	/// <summary>
	/// For example, a dive speed of -2 becomes -40 once multiplied by 20.
	/// </summary>
	public const float SPEED_MUL = 20f;
	/// <summary>
	/// Copied into LevelControlManager.m_totalMeter.
	/// </summary>
	public const int TOTAL_METER = 1000;

	public GameObject m_prefabs;				// the inactive holder
	public Camera m_camera;						// main camera, followed by the player
	public LevelControlManager m_level;
	public InGameControl m_hud;
	public PlayerControlSystem m_player;
	public ComboSystem m_combo;
	public PoolingManager m_pooling;
	public ZoneControlManager m_zone;
	public EffectSystem m_effects;
	public PowerSystem m_powers;
	public PopupSystem m_popups;
	public TutorialSystem m_tutorial;
	public tk2dUIItem m_touch;					// full screen: OnClicked, OnDown, OnUp, OnRelease to the player
	public GameObject[] m_fishPrefabs;			// two fish of the current map
	/// <summary>
	/// The obstacle prefabs are made with CreaturePrefab and pooled five each, like the fish.
	/// </summary>
	public GameObject m_obstaclePrefab;
	public GameObject m_miniStickPrefab;

	// GameSystem booted on an empty save (a new player), every tutorial done
	public static GameSystem Boot()
	{
		// Narrows the scene list to these four scenes, replacing GameTest's full list for the
		// scene loads that follow.
		PlayerLoop.SetScenes("SplashScreen", "MainMenu", "LoadingScene", "InGameZone_CoralBay");
		// Steps up to 600 frames until the save data is loaded, and fails the test otherwise.
		GameSystem gs = GameTest.Boot();
		// An array of four slots, all null.
		gs.m_fishZoneDatas = new tk2dSpriteCollectionData[4];
		TutorialSystem.InitTutorialData(true);
		return gs;
	}

	/// <summary>
	/// The scene root stays inactive until the end, so no Awake or Start runs while fields are
	/// still being wired.
	/// </summary>
	public InGameScene(System.Action<InGameScene> beforeLoad = null)
	{
		m_prefabs = new GameObject("Prefabs");
		m_prefabs.SetActive(false);
		GameObject scene = new GameObject("InGameZone");
		scene.SetActive(false);

		// the player before the HUD and the level: the script execution order, not the scene's, puts their Starts first
		BuildCameras(scene);
		BuildSystems(scene);
		BuildPlayer(scene);
		BuildHud(scene);
		BuildLevel(scene);
		BuildPopups(scene);
		// beforeLoad runs while the root is still inactive, so whatever it adds wakes together
		// with the rest of the scene.
		if (beforeLoad != null)
			beforeLoad(this);
		// Activating the root starts every component under it in a single step.
		scene.SetActive(true);
	}

	// one second of play by default, at 60 frames a second
	public void Run(float seconds = 1f)
	{
		PlayerLoop.Run(seconds);
	}

	// frames until the condition holds (at most the given seconds of game time)
	public bool RunUntil(System.Func<bool> condition, float seconds)
	{
		// Allows at most seconds × 60 frames, for example 120 frames for 2 s. If the condition
		// already holds, no frame runs.
		for (int i = 0; i < seconds * 60 && !condition(); i++)
			PlayerLoop.Step(1f / 60f);
		// The condition is checked once more, so the caller learns whether it held or the time ran
		// out.
		return condition();
	}

	// a creature from the pool, placed and started as ZoneController.Spawn does
	public T Spawn<T>(GameObject prefab, Vector3 position) where T : Creature
	{
		// The prefab must be one of the four pooled in BuildLevel.
		Creature creature = m_level.Pooling.GetElement(prefab).GetComponent<Creature>();
		// The creature is parented under the zone manager, as spawned creatures are.
		creature.transform.parent = m_zone.transform;
		creature.IsGoldFishContainCoin = false;
		// The creature is activated before it is placed and initialised, matching the order of
		// ZoneController.Spawn.
		creature.gameObject.SetActive(true);
		creature.transform.position = position;
		creature.OnInit();
		// This throws InvalidCastException if the prefab's Creature is not a T.
		return (T)creature;
	}

	public Vector3 MinePosition { get { return m_player.m_transform.position; } }

	#region building
	// a prefab: active, under the inactive holder
	public GameObject Prefab(string name)
	{
		// The child stays active itself, but its parent holder is inactive, so it never runs.
		// Copies made from it come out active.
		return Child(m_prefabs, name);
	}

	/// <summary>
	/// Unlike GameTest.Button, this adds a BoxCollider. Inside this class, this method hides the
	/// statically imported one.
	/// </summary>
	static tk2dUIItem Button(GameObject parent, string name, GameObject target, string onClick)
	{
		tk2dUIItem button = Add<tk2dUIItem>(parent, name);
		button.gameObject.AddComponent<BoxCollider>();
		button.sendMessageTarget = target;
		button.SendMessageOnClickMethodName = onClick;
		return button;
	}

	/// <summary>
	/// Three digit sprites, a combo sprite and a shine, with m_main pointing at the number's own
	/// object.
	/// </summary>
	public static ComboSpriteNumber SpriteNumber(GameObject parent, string name)
	{
		ComboSpriteNumber number = Add<ComboSpriteNumber>(parent, name);
		number.m_digitAt1 = Add<tk2dSprite>(number.gameObject, "Digit1");
		number.m_digitAt2 = Add<tk2dSprite>(number.gameObject, "Digit2");
		number.m_digitAt3 = Add<tk2dSprite>(number.gameObject, "Digit3");
		number.m_comboSprite = Add<tk2dSprite>(number.gameObject, "Combo");
		number.m_main = number.gameObject;
		number.m_shine = Add<tk2dSprite>(number.gameObject, "Shine");
		return number;
	}

	void BuildCameras(GameObject scene)
	{
		GameObject main = Child(scene, "Main Camera");
		main.tag = "MainCamera";
		// The camera sits at z = -10, in front of the play plane.
		main.transform.position = new Vector3(0, 0, -10);
		m_camera = main.AddComponent<Camera>();
		m_camera.orthographicSize = 28.4f;	// 1136 px high, 20 px a metre

		// The bound is a trigger-box prefab that CameraCollider receives as m_collider.
		GameObject bound = Prefab("CameraBound");
		bound.AddComponent<BoxCollider>().isTrigger = true;
		CameraCollider colliders = Add<CameraCollider>(main, "CameraCollider");
		colliders.m_collider = bound;

		GameObject ui = Child(scene, "UI Camera");
		// Tagged with LayerManager's UI camera tag and placed at y = 1000, far above the play
		// area.
		ui.tag = LayerManager.tk2dUICameraTag;
		ui.transform.position = new Vector3(0, 1000, 0);
		ui.AddComponent<Camera>();
	}

	void BuildSystems(GameObject scene)
	{
		LayerManager layers = Add<LayerManager>(scene, "LayerManager");
		// Each mask is one bit shifted by the layer index. For example, layer 8 gives a mask of
		// 256.
		layers.m_creature = 1 << layers.CreatureLayer;
		layers.m_player = 1 << layers.PlayerLayer;
		layers.m_obstacleCreature = 1 << layers.ObstacleLayer;
		layers.m_itemCreature = 1 << layers.ItemLayer;

		PrefabManager prefabs = Add<PrefabManager>(scene, "PrefabManager");
		// The ReadyCounter prefab with its counter sprite, plus the gold fish indicator and UI
		// block layer, all live under the holder for PrefabManager.
		GameObject counter = Prefab("ReadyCounter");
		counter.AddComponent<ReadyCounter>().m_counter = Add<tk2dSprite>(counter, "Counter");
		prefabs.m_readyCounter = counter;
		GameObject indicator = Prefab("GoldFishIndicator");
		indicator.AddComponent<GoldFishIndicator>();
		Add<tk2dSprite>(indicator, "Glow");
		prefabs.m_goldFishIndicator = indicator;
		prefabs.m_uiBlockLayer = Prefab("UIBlockLayer");

		m_effects = Add<EffectSystem>(scene, "EffectSystem");
		GameObject effect = Prefab("Effect");
		effect.AddComponent<ParticleSystem>();
		GameObject flying = Prefab("FlyingEffect");
		flying.AddComponent<ParticleAnimatorAutoDeactivateDuration>();
		// The same plain particle prefab serves every death, coin and hit effect slot.
		m_effects.m_fishDies = new[] { effect, effect, effect, effect };
		m_effects.m_fishDieCoins = new[] { effect, effect, effect, effect };
		m_effects.m_fishEletric = m_effects.m_playerDropWaterEffect = m_effects.m_preTransformTorpedo = effect;
		m_effects.m_onTransformTorpedo = m_effects.m_mortarExplosionEffect = m_effects.m_rocketExplosionEffect = effect;
		// The flying effects use the prefab with ParticleAnimatorAutoDeactivateDuration, so their
		// copies hide themselves.
		m_effects.m_fuelConsumeEffect = m_effects.m_coinFly = m_effects.m_gemFly = flying;

		m_powers = Add<PowerSystem>(scene, "PowerSystem");

		m_tutorial = Add<TutorialSystem>(scene, "TutorialSystem");
		// The tutorial panel holds its text and a touch receiver.
		m_tutorial.m_tutorialPanel = Child(m_tutorial.gameObject, "Panel");
		m_tutorial.m_tutorialText = Add<tk2dTextMesh>(m_tutorial.m_tutorialPanel, "Text");
		m_tutorial.m_touchReceiver = Add<tk2dUIItem>(m_tutorial.m_tutorialPanel, "Touch");
	}

	// a creature prefab: the sprite (named as the map's fish data names it), a renderer, the collider on a child
	public GameObject CreaturePrefab<T>(string spriteName) where T : FishCreature
	{
		// Both the prefab and its sprite take spriteName, so they match the names in the map's
		// fish data.
		GameObject prefab = Prefab(spriteName);
		prefab.AddComponent<tk2dSprite>().SetSprite(spriteName);
		prefab.AddComponent<Renderer>();
		T creature = prefab.AddComponent<T>();
		creature.m_range = new RangeFloatClass();	// standing still, so tests know where it is
		// Points, experience and a silent death sound are set so kills can be counted.
		creature.m_point = 10;
		creature.m_exp = 5;
		creature.m_dieSFX = Audio.SFX_NONE;
		// The trigger collider sits on a child object and serves as m_mainCollider.
		BoxCollider collider = Add<BoxCollider>(prefab, "Collider");
		collider.isTrigger = true;
		creature.m_mainCollider = collider;
		return prefab;
	}

	void BuildLevel(GameObject scene)
	{
		m_level = Add<LevelControlManager>(scene, "LevelControlManager");
		// The spawn area is a trigger-box prefab with SpawnAreaCollider.
		GameObject area = Prefab("SpawnArea");
		area.AddComponent<BoxCollider>().isTrigger = true;
		area.AddComponent<SpawnAreaCollider>();
		m_level.m_spawningArea = area;
		m_level.m_bottom = Prefab("Bottom");
		GameObject best = Prefab("BestDepthIndicator");
		best.AddComponent<BestDepthIndicator>().m_bestMeter = best.AddComponent<tk2dTextMesh>();
		m_level.m_bestDepthIndicatorPrefab = best;
		// Unlike the indicator above, the limit line is a live scene object, not a prefab.
		m_level.m_burstAllowLimitLine = Child(scene, "BurstAllowLimitLine");
		m_level.m_totalMeter = TOTAL_METER;

		m_combo = Add<ComboSystem>(scene, "ComboSystem");
		m_combo.m_comboSpriteNumber = SpriteNumber(m_combo.gameObject, "ComboNumber");
		// The combo system gets its own RepeatCoroutine on the same object.
		m_combo.m_repeat = m_combo.gameObject.AddComponent<RepeatCoroutine>();
		m_level.m_comboSystem = m_combo;

		// The names are the keys of the current map's fish data. Indexing [0] and [1] below throws
		// if there are fewer than two.
		List<string> fishNames = new List<string>(FishManager.Instance.getZoneFishData(GameSystem.Instance.GetCurrentFishMap()).Keys);
		m_fishPrefabs = new[] { CreaturePrefab<FishCreature>(fishNames[0]), CreaturePrefab<FishCreature>(fishNames[1]) };
		m_obstaclePrefab = CreaturePrefab<ObstacleCreature>("obstacle");
		m_miniStickPrefab = CreaturePrefab<ObstacleMiniStick>("obstacle_mini");
		m_pooling = Add<PoolingManager>(scene, "PoolingManager");
		m_pooling.m_fishPoolingList = new List<FishPooling>();
		// Four pools of five objects each, 20 in all.
		foreach (GameObject prefab in new[] { m_fishPrefabs[0], m_fishPrefabs[1], m_obstaclePrefab, m_miniStickPrefab })
			m_pooling.m_fishPoolingList.Add(new FishPooling { m_fish = prefab, m_numToPool = 5 });
		m_level.m_poolingManager = m_pooling;

		// zones 0-3 are the ones entering the first area spawns, 4 the next area's; fish type 1: the two fish
		m_zone = Add<ZoneControlManager>(scene, "ZoneControlManager");
		// A single type list holds both fish prefabs' Creature components.
		m_zone.m_typeFishes = new List<FishCreatureList> { new FishCreatureList { m_fishCreature = new List<Creature> {
			m_fishPrefabs[0].GetComponent<Creature>(), m_fishPrefabs[1].GetComponent<Creature>() } } };
		m_zone.m_level = new List<ZoneDefinition>();
		// Five zone definitions with empty data lists, so nothing spawns until a test adds zone
		// data or calls Spawn.
		for (int i = 0; i < 5; i++)
			m_zone.m_level.Add(new ZoneDefinition { m_zoneDataList = new List<ZoneFishData>() });

		// The background gradients run from white to black.
		BackgroundColorControl background = Add<BackgroundColorControl>(scene, "BackgroundColorControl");
		background.m_colorGradientBackground = Add<tk2dSprite>(background.gameObject, "ColorGradient").gameObject;
		background.m_darkGradientBackground = Add<tk2dSlicedSprite>(background.gameObject, "DarkGradient").gameObject;
		background.m_fromColor = Color.white;
		background.m_toColor = Color.black;
	}

	void BuildHud(GameObject scene)
	{
		// The HUD gets its burst bar, depth and kill texts, score, tank, top bar and combo
		// multiplier.
		m_hud = Add<InGameControl>(scene, "InGameControl");
		m_hud.m_burstBar = Add<tk2dClippedSprite>(m_hud.gameObject, "BurstBar").gameObject;
		m_hud.m_seaZoneMeterText = Add<tk2dTextMesh>(m_hud.gameObject, "SeaZoneMeter").gameObject;
		m_hud.m_fishKillText = Add<tk2dTextMesh>(m_hud.gameObject, "FishKill");
		m_hud.m_gameScoreText = Add<tk2dTextMesh>(m_hud.gameObject, "GameScore");
		m_hud.m_burstTank = Child(m_hud.gameObject, "BurstTank");
		m_hud.m_inGameTopUI = Child(m_hud.gameObject, "TopUI");
		m_hud.m_comboMultipler = SpriteNumber(m_hud.gameObject, "ComboMultiplier");

		PlayerGameInfoUI info = Add<PlayerGameInfoUI>(scene, "PlayerGameInfoUI");
		info.m_main = Child(info.gameObject, "Main");
		info.m_mainBG = Child(info.gameObject, "MainBG");
		// The coin and gem buttons have no target and no method. Only their transforms are kept.
		info.m_coinUI = Button(info.m_main, "Coin", null, "").transform;
		info.m_gemUI = Button(info.m_main, "Gem", null, "").transform;
		info.m_playerLevelToolkit = Add<PlayerLevelToolkit>(info.m_main, "PlayerLevel");
		info.m_playerLevelToolkit.m_playerLevelText = info.m_playerLevelToolkit.gameObject.AddComponent<tk2dTextMesh>();
		info.m_playerLevelToolkit.m_expBarClipSprite = Add<tk2dClippedSprite>(info.m_playerLevelToolkit.gameObject, "ExpBar");
	}

	GameObject Mine(GameObject player, string name)
	{
		// Builds one mine body. BuildPlayer calls it for both the mine and the torpedo.
		GameObject mine = Child(player, name);
		MineSetup setup = mine.AddComponent<MineSetup>();
		GameObject collider = Child(mine, "Collider");
		collider.AddComponent<BoxCollider>();
		// The collider child is tagged PLAYER and placed on the "Player" layer.
		collider.AddComponent<GameObjectIdentity>().Identity = ObjectIdentity.PLAYER;
		collider.layer = LayerMask.NameToLayer("Player");
		// MineSetup's collider, body, tail and bubble fields are set through reflection with
		// GameTest.Set.
		Set(setup, "m_collider", collider);
		Set(setup, "m_body", Add<tk2dSprite>(mine, "Body").gameObject);
		GameObject tail = Child(mine, "Tail");
		tail.AddComponent<tk2dSprite>();
		tail.AddComponent<TailSetup>();
		Set(setup, "m_tail", tail);
		Set(setup, "m_bubble", Child(mine, "Bubble"));
		setup.m_burstAnimation = Add<tk2dSpriteAnimator>(mine, "Burst").gameObject;
		return mine;
	}

	void BuildPlayer(GameObject scene)
	{
		GameObject go = Child(scene, "Player");
		m_player = go.AddComponent<PlayerControlSystem>();
		// The speeds come from the constants above.
		m_player.m_speedMul = SPEED_MUL;
		m_player.m_divingSpeed = DIVE_SPEED;
		m_player.m_burstSpeed = BURST_SPEED;
		m_player.m_floatSpeed = FLOAT_SPEED;
		m_player.m_followCameraTransform = m_camera.transform;
		m_player.m_mine = Mine(go, "Mine");
		// The torpedo shares the mine's layout but starts inactive.
		m_player.m_torpedo = Mine(go, "Torpedo");
		m_player.m_torpedo.SetActive(false);
		m_player.m_powerContainer = Child(go, "PowerContainer");
		m_player.m_minePowerContainer = Child(m_player.m_mine, "PowerContainer");
		m_player.m_torpedoPowerContainer = Child(m_player.m_torpedo, "PowerContainer");
		m_player.m_playerPowerContainer = Child(go, "PlayerPowerContainer");
		m_player.m_miniObstacleContainer = Child(go, "MiniObstacleContainer");
		m_player.m_mineIndicator = Child(go, "MineIndicator");
		m_player.m_mineIndicator.SetActive(false);
		// An empty cloud array, so the player has no clouds to handle.
		m_player.m_cloudContainer = new CloudControl[0];

		PlayerChar character = Add<PlayerChar>(scene, "PlayerChar");
		// The player character starts 8 units below the origin.
		character.transform.position = new Vector3(0, -8, 0);
		character.m_boatFlame = Child(character.gameObject, "BoatFlame");
		character.m_playerCharAnim = Add<tk2dSpriteAnimator>(character.gameObject, "Anim").gameObject;
		m_player.m_playerChar = character.gameObject;

		// The killing wave is a 40 × 10 × 10 trigger box, inactive until it is used.
		m_player.m_killingWave = Add<KillingWave>(scene, "KillingWave");
		m_player.m_killingWave.m_sprite = m_player.m_killingWave.gameObject.AddComponent<tk2dSprite>();
		BoxCollider wave = m_player.m_killingWave.gameObject.AddComponent<BoxCollider>();
		wave.isTrigger = true;
		wave.size = new Vector3(40, 10, 10);
		m_player.m_killingWave.gameObject.SetActive(false);

		// The blaster wave keeps its own trigger collider and also starts inactive.
		m_player.m_blasterWave = Add<BlasterWave>(scene, "BlasterWave");
		m_player.m_blasterWave.m_sprite = m_player.m_blasterWave.gameObject.AddComponent<tk2dSprite>();
		m_player.m_blasterWave.m_collider = m_player.m_blasterWave.gameObject.AddComponent<BoxCollider>();
		m_player.m_blasterWave.m_collider.isTrigger = true;
		m_player.m_blasterWave.gameObject.SetActive(false);

		m_player.m_hazardBulletSpawn = Add<HazardBulletSpawn>(go, "HazardBulletSpawn");
		// The hazard bullet list is empty.
		m_player.m_hazardBulletSpawn.m_hazardBullet = new GameObject[0];
		// The frozen arm hangs under the mine's power container. Its four arm sprites start
		// hidden.
		FrozenExtendArm arm = Add<FrozenExtendArm>(m_player.m_minePowerContainer, "FrozenArm");
		arm.m_leftArmSprite = Add<tk2dSprite>(arm.gameObject, "LeftArm");
		arm.m_rightArmSprite = Add<tk2dSprite>(arm.gameObject, "RightArm");
		arm.m_leftArmSpriteAni = arm.m_leftArmSprite.gameObject.AddComponent<tk2dSpriteAnimator>();
		arm.m_rightArmSpriteAni = arm.m_rightArmSprite.gameObject.AddComponent<tk2dSpriteAnimator>();
		arm.m_leftArmObjSprite = Add<tk2dSprite>(arm.gameObject, "LeftArmObj");
		arm.m_leftSawObjSprite = Add<tk2dSprite>(arm.m_leftArmObjSprite.gameObject, "LeftSaw");
		arm.m_leftSawSmallObjSprite = Add<tk2dSprite>(arm.m_leftArmObjSprite.gameObject, "LeftSawSmall");
		arm.m_rightArmObjSprite = Add<tk2dSprite>(arm.gameObject, "RightArmObj");
		arm.m_rightSawObjSprite = Add<tk2dSprite>(arm.m_rightArmObjSprite.gameObject, "RightSaw");
		arm.m_rightSawSmallObjSprite = Add<tk2dSprite>(arm.m_rightArmObjSprite.gameObject, "RightSawSmall");
		foreach (tk2dSprite sprite in new[] { arm.m_leftArmSprite, arm.m_rightArmSprite, arm.m_leftArmObjSprite, arm.m_rightArmObjSprite })
			sprite.gameObject.SetActive(false);
		m_player.m_frozenArmSpawn = arm;
		BlueHoleEletricEel eel = Add<BlueHoleEletricEel>(m_player.m_minePowerContainer, "Eel");
		eel.m_sprite = eel.gameObject.AddComponent<tk2dSprite>();
		eel.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		eel.m_intervalTime = 5;
		eel.gameObject.SetActive(false);	// until a Blue Hole item starts it
		m_player.m_blueHoleSpawn = eel;

		// The mine shield is a prefab with its shield sprite and break animator.
		GameObject shield = Prefab("MineShield");
		MineShieldSetup shieldSetup = shield.AddComponent<MineShieldSetup>();
		shieldSetup.m_shield = Add<tk2dSprite>(shield, "Shield");
		shieldSetup.m_shieldBreakAnimator = Add<tk2dSpriteAnimator>(shield, "Break");
		m_player.m_mineShieldPrefab = shield;

		m_touch = Add<tk2dUIItem>(scene, "FullScreenTouch");
		// Every press on the full-screen item is sent as a message to the player's object.
		m_touch.sendMessageTarget = go;
		m_touch.SendMessageOnClickMethodName = "OnClicked";
		m_touch.SendMessageOnDownMethodName = "OnDown";
		m_touch.SendMessageOnUpMethodName = "OnUp";
		m_touch.SendMessageOnReleaseMethodName = "OnRelease";
	}

	// a popup prefab: its background, black background and main part
	public T Popup<T>(string name) where T : PopupBase
	{
		GameObject go = Prefab(name);
		T popup = go.AddComponent<T>();
		popup.m_popBg = Child(go, "Bg");
		popup.m_popBlackBg = Add<tk2dSprite>(go, "BlackBg");
		popup.m_popMain = Child(go, "Main");
		return popup;
	}

	/// <summary>
	/// A toggle button with its own sprite.
	/// </summary>
	static tk2dToggleButton Toggle(GameObject parent, string name)
	{
		tk2dToggleButton toggle = Add<tk2dToggleButton>(parent, name);
		toggle.gameObject.AddComponent<tk2dSprite>();
		return toggle;
	}

	void BuildPopups(GameObject scene)
	{
		// The unlock and mission popup systems are added with no fields set.
		m_popups = Add<PopupSystem>(scene, "PopupSystem");
		Add<UnlockSystem>(scene, "UnlockSystem");
		Add<MissionPopupSystem>(scene, "MissionPopupSystem");

		PopupPause pause = Popup<PopupPause>("PopupPause");
		pause.m_buttonMusicToggle = Toggle(pause.m_popMain, "Music");
		pause.m_buttonSoundToggle = Toggle(pause.m_popMain, "Sound");
		pause.m_textMusicToggle = Add<tk2dTextMesh>(pause.m_popMain, "MusicText");
		pause.m_textSoundToggle = Add<tk2dTextMesh>(pause.m_popMain, "SoundText");
		// These buttons send Resume and Restart to the pause popup by message.
		Button(pause.m_popMain, "Resume", pause.gameObject, "Resume");
		Button(pause.m_popMain, "Restart", pause.gameObject, "Restart");
		m_popups.m_popupPause = pause;

		PopupRevive revive = Popup<PopupRevive>("PopupRevive");
		revive.m_timeClipBar = Add<tk2dClippedSprite>(revive.m_popMain, "TimeBar");
		revive.m_reviveValueText = Add<tk2dTextMesh>(revive.m_popMain, "Value");
		revive.m_reviveButton = Button(revive.m_popMain, "Revive", revive.gameObject, "ReviveNow");
		Button(revive.m_popMain, "Cancel", revive.gameObject, "CancelRevive");
		revive.m_lastChanceObj = Child(revive.m_popMain, "LastChance");
		m_popups.m_popupRevive = revive;

		PopUpNoEnough buyGem = Popup<PopUpNoEnough>("PopupBuyGem");
		// One shop type slot, left at its default value, and no consumable items or buttons.
		buyGem.m_consumableType = new ShopPremiumType[1];
		buyGem.m_consumableItems = new ShopListPremiumConsumableItem[0];
		buyGem.m_consumableButtons = new List<tk2dUIItem>();
		m_popups.m_popupBuyGem = buyGem;

		m_popups.m_popupEndGame = EndGamePopup();
	}

	PopupEndGame EndGamePopup()
	{
		// Builds the end-of-game popup: result texts, the reward and score tweens, the shop badge,
		// navigation buttons, the Facebook panel and the fish card list.
		PopupEndGame end = Popup<PopupEndGame>("PopupEndGame");
		GameObject main = end.m_popMain;
		end.m_totalDepthMeterText = Add<tk2dTextMesh>(main, "Depth");
		end.m_rewardText = Add<tk2dTextMesh>(main, "Reward");
		// Each tween is pointed back at the text it animates.
		end.m_rewardText.gameObject.AddComponent<tk2dTextNumberTween>().m_textMesh = end.m_rewardText;
		end.m_numNewText = Add<tk2dTextMesh>(main, "New");
		end.m_numKillText = Add<tk2dTextMesh>(main, "Kill");
		end.m_shopBadge = Add<BadgeManager>(main, "ShopBadge");
		end.m_shopBadge.m_badgeText = Add<tk2dTextMesh>(end.m_shopBadge.gameObject, "Text");
		end.m_shopBadge.m_shineObj = Child(end.m_shopBadge.gameObject, "Shine");
		end.m_shopBadge.m_badgeObj = Child(end.m_shopBadge.gameObject, "Badge");
		// Each button sends its method name to the popup's own object.
		end.m_buttonHome = Button(main, "Home", end.gameObject, "BackToHome");
		end.m_buttonStore = Button(main, "Store", end.gameObject, "GoToShop");
		end.m_buttonPlay = Button(main, "Play", end.gameObject, "Restart");
		end.m_buttonDetails = Button(main, "Details", end.gameObject, "Details");
		end.m_totalScoreText = Add<tk2dTextMesh>(main, "Score");
		end.m_totalScoreTextTween = end.m_totalScoreText.gameObject.AddComponent<tk2dTextNumberTween>();
		end.m_totalScoreTextTween.m_textMesh = end.m_totalScoreText;
		end.m_badgeResultSprite = Add<tk2dSprite>(main, "BestResult");
		end.m_bestDepthSprite = Add<tk2dSprite>(main, "BestDepth");
		end.m_scoreMultiplierObject = SpriteNumber(main, "Multiplier");
		end.m_star = Add<tk2dSprite>(main, "Star");
		end.m_rewardDetailObj = Child(main, "RewardDetail");
		end.m_rewardDetailText = Add<tk2dTextMesh>(end.m_rewardDetailObj, "Text");
		FacebookPlayerPanel fb = Add<FacebookPlayerPanel>(main, "Facebook");
		fb.m_fbLoggedInItem = Child(fb.gameObject, "LoggedIn");
		fb.m_fbLoggedOutItem = Child(fb.gameObject, "LoggedOut");
		fb.m_fbLoginAmountText = Add<tk2dTextMesh>(fb.gameObject, "LoginAmount");
		fb.m_loginFreeGoldObject = Child(fb.gameObject, "LoginFreeGold");
		fb.m_fbSocialCardHolder = Child(fb.gameObject, "Cards").transform;
		// Three social score cards share one holder under the Facebook panel.
		fb.m_fbPlayerSocialScoreCard1 = SocialCard(fb.m_fbSocialCardHolder.gameObject, "Card1");
		fb.m_fbPlayerSocialScoreCard2 = SocialCard(fb.m_fbSocialCardHolder.gameObject, "Card2");
		fb.m_fbPlayerSocialScoreCard3 = SocialCard(fb.m_fbSocialCardHolder.gameObject, "Card3");
		end.m_fbPlayerPanel = fb;
		// The card list scrolls inside its own Content child.
		end.m_scrollableArea = Add<tk2dUIScrollableArea>(main, "Cards");
		end.m_scrollableArea.contentContainer = Child(end.m_scrollableArea.gameObject, "Content");
		// The FishCard prefab sits under the inactive holder. The popup keeps it as the card
		// template.
		GameObject card = Prefab("FishCard");
		FishCard fishCard = card.AddComponent<FishCard>();
		fishCard.m_fishSprite = Add<tk2dSprite>(card, "Fish");
		fishCard.m_tag = Add<tk2dSprite>(card, "Tag");
		fishCard.m_tagging = Add<tk2dSprite>(card, "Tagging");
		fishCard.m_taggingText = Add<tk2dTextMesh>(card, "TaggingText");
		fishCard.m_numKilledText = Add<tk2dTextMesh>(card, "Killed");
		end.m_prefabCard = card;
		end.m_layer1 = Child(main, "Layer1");
		end.m_layer2 = Child(main, "Layer2");
		end.m_layer3 = Child(main, "Layer3");
		end.m_layer4 = Child(main, "Layer4");
		end.m_playerLevelCoinFlyTrans = Child(main, "LevelCoinFly").transform;
		return end;
	}

	static PlayerSocialScoreCard SocialCard(GameObject parent, string name)
	{
		// A score card: score, rank and name texts, a profile material, and the social, invite and
		// loading objects.
		PlayerSocialScoreCard card = Add<PlayerSocialScoreCard>(parent, name);
		card.m_playerScore = Add<tk2dTextMesh>(card.gameObject, "Score");
		card.m_playerRank = Add<tk2dTextMesh>(card.gameObject, "Rank");
		card.m_profilePicMat = new Material();
		card.m_playerName = Add<TextMesh>(card.gameObject, "Name");
		card.m_socialCard = Child(card.gameObject, "Social");
		card.m_inviteButton = Child(card.gameObject, "Invite");
		card.m_loadingIcon = Child(card.gameObject, "Loading");
		return card;
	}
	#endregion
}
