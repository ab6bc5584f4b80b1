/*
 * Drives weapons and power items through a simulated InGameScene. Each test builds its prefabs in
 * a wire callback, boots the game and waits for the dive, touches down to burst, then calls
 * Torpedo to reach the float mode. It then checks, by elapsed simulated time, whether fish placed
 * around the mine have died. Target objects record a death through an m_onDead handler that
 * removes itself. ItemRun can complete the map's fish collection, save and reboot before the run,
 * and TouchItem then drives the mine into the spawned item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// J21: each weapon made by PowerSystem at its saved level, fired in the dive while bursting and while the torpedo floats.
// J22: each map's power item, spawned by ZoneItemManager once the map's fish collection is complete.
// The weapon and item prefabs are built here as jobs.md section 5 wires them; the scene is InGameScene's.
public class WeaponTests : GameTest
{
	#region run helpers

	/// <summary>
	/// Counts every fish spawned in the test; Fish uses it to alternate between the two fish
	/// prefabs.
	/// </summary>
	int m_fishCount;

	// a new player with a full burst tank and the weapon at the level; the mine is thrown and dives
	static InGameScene Dive(PowerType type, PowerLevel level, Action<InGameScene> wire)
	{
		GameSystem gs = InGameScene.Boot();
		// The burst tank level, the mine sprite level and the power type all go on the booted
		// GameSystem before the scene is built from the wire callback.
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_5;
		gs.SetMineSpriteLevel(type, level);
		gs.PowerType = type;
		InGameScene scene = new InGameScene(wire);
		// The throw must reach DIVE within two simulated seconds, or the test fails here.
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 2f));
		return scene;
	}

	// a fish standing still at a place relative to the mine (the pool may hand the same object out again once it died)
	class Target
	{
		public bool Dead;
	}

	Target Fish(InGameScene scene, float x, float y)
	{
		// m_fishCount++ % 2 gives 0, 1, 0, 1, … so consecutive fish come from alternate prefabs.
		FishCreature fish = scene.Spawn<FishCreature>(scene.m_fishPrefabs[m_fishCount++ % 2], scene.MinePosition + new Vector3(x, y, 0));
		Target target = new Target();
		// The delegate is declared as null first so the lambda can refer to itself and
		// unsubscribe. Without that, a fish object the pool hands out again would set Dead on the
		// target from its earlier spawn.
		Action<Collider> onDead = null;
		onDead = collider => { target.Dead = true; fish.m_onDead -= onDead; };
		fish.m_onDead += onDead;
		return target;
	}

	// the burst ends; the mine runs into a fish and turns into the torpedo
	void Torpedo(InGameScene scene)
	{
		// Releasing the touch ends the burst. The fish 1.5 units below is what the mine runs into,
		// and FLOAT must follow within half a second.
		scene.m_touch.SimulateUp();
		Fish(scene, 0, -1.5f);
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.FLOAT, 0.5f));
	}

	static T Weapon<T>(InGameScene scene) where T : PowerBase
	{
		// Inactive children are included, and the first match is taken. It throws if the container
		// holds no component of that type.
		return scene.m_player.m_powerContainer.GetComponentsInChildren<T>(true)[0];
	}

	#endregion

	#region prefab builders

	// a trigger box that kills the fish it touches
	static GameObject Damage(GameObject parent, string name, float width, float height)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		// A trigger, so fish are detected by overlap without any physical push; ApplyDamage does
		// the kill.
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<ApplyDamage>();
		return go;
	}

	// a volley of two spikes 3 m either side, flying along the volley's up
	static GameObject Volley(GameObject prefabs, string name)
	{
		GameObject volley = Child(prefabs, name);
		// One spike at local x = -3 and one at x = +3, each 1 by 3 units and moving at velocity 1.
		foreach (float x in new[] { -3f, 3f })
		{
			GameObject spike = Damage(volley, "Spike", 1, 3);
			spike.transform.localPosition = new Vector3(x, 0, 0);
			spike.AddComponent<Bullet>().velocity = 1;
			spike.AddComponent<BulletNoOffsetScreen>();
		}
		return volley;
	}

	#endregion

	// Spike and rolling gun: a volley prefab by level, down in the burst, up on the repeat while floating
	[Theory]
	[InlineData(PowerType.SPIKE, PowerLevel.LEVEL_3, "Volley3(Clone)")]
	[InlineData(PowerType.ROLLING_GUN, PowerLevel.LEVEL_4, "Volley2(Clone)")]
	public void VolleyWeapon_FiresThePrefabOfItsLevelDownInTheBurst_AndUpOnItsRepeatWhileFloating(PowerType type, PowerLevel level, string volley)
	{
		InGameScene scene = Dive(type, level, s => {
			if (type == PowerType.SPIKE)
			{
				PowerSpike spike = Child(s.m_prefabs, "mine_01").AddComponent<PowerSpike>();
				spike.m_spikeLvl1 = Volley(s.m_prefabs, "Volley1");
				spike.m_spikeLvl2 = Volley(s.m_prefabs, "Volley2");
				spike.m_spikeLvl3 = Volley(s.m_prefabs, "Volley3");
				spike.m_spikeLvl4 = Volley(s.m_prefabs, "Volley4");
				spike.m_spikeLvl5 = Volley(s.m_prefabs, "Volley5");
				s.m_powers.m_spike = spike.gameObject;
			}
			else
			{
				RollingGun gun = Child(s.m_prefabs, "mine_06").AddComponent<RollingGun>();
				gun.m_spikeLvl1 = Volley(s.m_prefabs, "Volley1");
				gun.m_spikeLvl2 = Volley(s.m_prefabs, "Volley2");
				gun.m_spikeLvl3 = Volley(s.m_prefabs, "Volley3");
				s.m_powers.m_rollingGun = gun.gameObject;
			}
		});
		PowerBase weapon = Weapon<PowerBase>(scene);
		Assert.Equal(level, weapon.GetPowerLevel);

		// This fish is on the right spike's line, x = 3, and 15 units below; it must die within
		// 0.3 s of the burst starting.
		Target below = Fish(scene, 3, -15);
		scene.m_touch.SimulateDown();
		scene.Run(0.3f);
		// Child 0 of the weapon is the fired volley clone, which keeps its prefab's name plus
		// "(Clone)".
		Assert.Equal(volley, weapon.transform.GetChild(0).name);
		Assert.True(below.Dead);

		Torpedo(scene);
		// This fish is on the left spike's line and 15 units above. It must be alive at 0.7 s and
		// dead by 1.3 s, so the floating repeat fires in that window.
		Target above = Fish(scene, -3, 15);
		scene.Run(0.7f);
		Assert.False(above.Dead);
		scene.Run(0.6f);
		Assert.True(above.Dead);
	}

	[Fact]
	public void SpinBlade_OrbitsOnceInTheBurst_ThenForEverWhileFloating_FartherAndFasterByLevel()
	{
		InGameScene scene = Dive(PowerType.SPIN_BLADE, PowerLevel.LEVEL_5, s => {
			SpinBlade spin = Child(s.m_prefabs, "mine_02").AddComponent<SpinBlade>();
			spin.blade = Damage(spin.gameObject, "Blade", 2, 2);
			SpinBladeRotateAround orbit = spin.blade.AddComponent<SpinBladeRotateAround>();
			orbit.rotateAroundTarget = spin.gameObject;
			orbit.velocity = 720;
			// The blade sits inactive in the prefab and orbits the mine's object at 720 once it is
			// active.
			spin.blade.SetActive(false);
			s.m_powers.m_spinBlade = spin.gameObject;
		});
		SpinBlade weapon = Weapon<SpinBlade>(scene);

		scene.m_touch.SimulateDown();
		scene.Run(0.1f);
		SpinBladeRotateAround blade = weapon.GetComponentsInChildren<SpinBladeRotateAround>()[0];
		// At level 5 the orbit speed must be 1.4 × 720 = 1008, checked to three decimals.
		Assert.Equal(720 * 1.4f, blade.velocity, 3);
		scene.Run(1.5f);
		// Unity's == also reports a destroyed object as null. So 1.6 s into the burst the single
		// burst orbit is over and its blade is gone.
		Assert.True(blade == null);

		Torpedo(scene);
		// A fish 7.5 units to the side must die within a second of floating, and exactly one
		// orbiting blade remains afterwards.
		Target side = Fish(scene, 7.5f, 0);
		scene.Run(1f);
		Assert.True(side.Dead);
		Assert.Single(weapon.GetComponentsInChildren<SpinBladeRotateAround>());
	}

	[Fact]
	public void SideBlade_ShootsOutByItsLevelInTheBurst_AndOnEveryKillWhileFloating()
	{
		InGameScene scene = Dive(PowerType.SIDE_BLADE, PowerLevel.LEVEL_5, s => {
			SideBlade side = Child(s.m_prefabs, "mine_04").AddComponent<SideBlade>();
			SideBladeSpawn blades = Child(s.m_prefabs, "Blades").AddComponent<SideBladeSpawn>();
			blades.m_leftBlade = Damage(blades.gameObject, "Left", 2, 4);
			blades.m_rightBlade = Damage(blades.gameObject, "Right", 2, 4);
			// delayToReturn of 1 for the blade set; the blade shapes are 2 by 4 trigger boxes.
			blades.delayToReturn = 1;
			side.m_blade = blades.gameObject;
			s.m_powers.m_sideBlade = side.gameObject;
		});
		SideBlade weapon = Weapon<SideBlade>(scene);

		scene.m_touch.SimulateDown();
		scene.Run(0.8f);
		SideBladeSpawn blades = weapon.GetComponentsInChildren<SideBladeSpawn>()[0];
		Assert.Equal(15, blades.m_rightBlade.transform.localPosition.x, 3);	// 300 px at level 5
		Assert.Equal(-15, blades.m_leftBlade.transform.localPosition.x, 3);

		Torpedo(scene);
		scene.Run(1f);
		// Blade sets are counted with inactive ones included, before the kill, so one more after
		// the kill shows a new set was shot out.
		int volleys = weapon.GetComponentsInChildren<SideBladeSpawn>(true).Length;
		// The fish 2 units above is the kill that should trigger a new set. The one 10 units to
		// the left can only be reached by that set.
		Target side = Fish(scene, -10, 1.5f);
		Target touched = Fish(scene, 0, 2);
		Assert.True(scene.RunUntil(() => touched.Dead, 2f));
		scene.Run(0.5f);
		Assert.Equal(volleys + 1, weapon.GetComponentsInChildren<SideBladeSpawn>(true).Length);
		Assert.True(side.Dead);
	}

	[Fact]
	public void RocketLauncher_LaunchesItsLevelsCountOfRockets_ThatEachHomeOnAFishWhileFloating()
	{
		InGameScene scene = Dive(PowerType.ROCKET_LAUNCHER, PowerLevel.LEVEL_5, s => {
			RocketLauncher launcher = Child(s.m_prefabs, "mine_07").AddComponent<RocketLauncher>();
			RocketLauncherSpawn spawn = Child(s.m_prefabs, "Rockets").AddComponent<RocketLauncherSpawn>();
			GameObject rocket = Child(s.m_prefabs, "Rocket");
			rocket.AddComponent<BoxCollider>().isTrigger = true;
			rocket.AddComponent<AutoAimRocket>().m_speed = 10;
			spawn.m_rocket = rocket;
			launcher.m_rocket = spawn.gameObject;
			s.m_powers.m_rocketLauncher = launcher.gameObject;
		});
		RocketLauncher weapon = Weapon<RocketLauncher>(scene);

		scene.m_touch.SimulateDown();
		scene.Run(0.1f);
		// Three rockets must be in flight 0.1 s into a level 5 burst.
		Assert.Equal(3, weapon.GetComponentsInChildren<AutoAimRocket>().Length);

		Torpedo(scene);
		scene.Run(0.2f);
		// Three fish spread out below the mine while it floats; within 2 s every one must die,
		// each reached by a homing rocket.
		Target[] behind = { Fish(scene, -4, -12), Fish(scene, 0, -14), Fish(scene, 4, -12) };
		scene.Run(2f);
		Assert.All(behind, fish => Assert.True(fish.Dead));
	}

	[Fact]
	public void Exploder_ShellBlastsTheFishAroundTheOneItHits_InTheLevelsRadius()
	{
		InGameScene scene = Dive(PowerType.EXPLODER, PowerLevel.LEVEL_5, s => {
			Mortar mortar = Child(s.m_prefabs, "mine_03").AddComponent<Mortar>();
			GameObject shell = Damage(s.m_prefabs, "Shell", 1, 3);
			shell.AddComponent<MortarSpike>().m_velocity = 120;
			mortar.m_spikeLvl1 = shell;
			s.m_powers.m_exploder = mortar.gameObject;
		});

		// The shell flies up at velocity 120 and hits the fish 10 units above. The one 7 units to
		// its side can only die from the blast radius.
		Target hit = Fish(scene, 0, 10);
		Target near = Fish(scene, 7, 10);	// within 175 px, not within level 1's 75
		scene.m_touch.SimulateDown();
		scene.Run(0.3f);
		Assert.True(hit.Dead);
		Assert.True(near.Dead);

		Torpedo(scene);
		// While floating, a shell must reach a fish 10 units below within 1.3 s.
		Target below = Fish(scene, 0, -10);
		scene.Run(1.3f);
		Assert.True(below.Dead);
	}

	[Fact]
	public void NinjaDart_ThrowsItsLevelsCountOfDartsDownInTheBurst_AndUpOnItsRepeatWhileFloating()
	{
		InGameScene scene = Dive(PowerType.NINJA_DART, PowerLevel.LEVEL_5, s => {
			NinjaDart ninja = Child(s.m_prefabs, "mine_08").AddComponent<NinjaDart>();
			ninja.m_spawner = Child(ninja.gameObject, "Spawner").AddComponent<NinjaDartSpawn>();
			// Turning the spawner 180° about z points its local up downward, which is the throw
			// direction in the burst.
			ninja.m_spawner.transform.localEulerAngles = new Vector3(0, 0, 180);
			GameObject dart = Child(s.m_prefabs, "Dart");
			dart.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
			dart.GetComponent<BoxCollider>().isTrigger = true;
			dart.AddComponent<Dart>().m_speed = 120;
			ninja.m_spawner.m_prefab = dart;
			s.m_powers.m_ninjaDart = ninja.gameObject;
		});

		// The darts must kill both of these fish within 0.3 s of touching down.
		Target left = Fish(scene, -1.5f, -20), right = Fish(scene, 1.5f, -20);	// the outer darts' lines, off the mine's
		scene.m_touch.SimulateDown();
		scene.Run(0.3f);
		Assert.True(left.Dead);
		Assert.True(right.Dead);

		Torpedo(scene);
		Target above = Fish(scene, 0, 12);
		scene.Run(1.3f);
		Assert.True(above.Dead);
	}

	[Fact]
	public void WingBoom_LaunchesItsWingsAfterTheLevelsFlyTime_DownInTheBurst_AndUpAgainAndAgainWhileFloating()
	{
		InGameScene scene = Dive(PowerType.WING_BOOM, PowerLevel.LEVEL_5, s => {
			WingPower wing = Child(s.m_prefabs, "mine_09").AddComponent<WingPower>();
			GameObject[] levels = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				WingPowerSpawn spawn = Child(s.m_prefabs, "Wings" + (i + 1)).AddComponent<WingPowerSpawn>();
				spawn.m_spikes = new WingSpike[2];
				for (int k = 0; k < 2; k++)
				{
					spawn.m_spikes[k] = Damage(spawn.gameObject, "Wing", 1, 3).AddComponent<WingSpike>();
					spawn.m_spikes[k].velocity = 2;
					spawn.m_spikes[k].transform.localPosition = new Vector3(k == 0 ? -2 : 2, 0, 0);
				}
				levels[i] = spawn.gameObject;
			}
			wing.m_spikeLvl1 = levels[0]; wing.m_spikeLvl2 = levels[1]; wing.m_spikeLvl3 = levels[2]; wing.m_spikeLvl4 = levels[3]; wing.m_spikeLvl5 = levels[4];
			s.m_powers.m_wingBoom = wing.gameObject;
		});
		WingPower weapon = Weapon<WingPower>(scene);

		// Down and up in the same frame: a tap that starts the burst and ends the touch at once.
		scene.m_touch.SimulateDown();
		scene.m_touch.SimulateUp();
		scene.Run(0.1f);
		WingSpike[] wings = weapon.GetComponentsInChildren<WingSpike>();
		Assert.Equal(2, wings.Length);
		// At 0.85 s the wings are still parented to their spawn, and by 0.95 s they are detached
		// and flying.
		scene.Run(0.75f);
		Assert.NotNull(wings[0].transform.parent);
		scene.Run(0.1f);	// 0.9 s at level 5
		Assert.Null(wings[0].transform.parent);
		// This fish is on the right wing's line, x = 2, and 25 units below; the launched wing must
		// reach it within half a second.
		Target below = Fish(scene, 2, -25);
		scene.Run(0.5f);
		Assert.True(below.Dead);

		Torpedo(scene);
		// While floating, a wing must kill a fish 12 units above on the left wing's line within
		// 1.2 s.
		Target above = Fish(scene, -2, 12);
		scene.Run(1.2f);
		Assert.True(above.Dead);
		scene.Run(0.5f);	// emptied, reloaded after 0.6 s
		Assert.Equal(2, weapon.GetComponentsInChildren<WingSpike>().Length);
	}

	// the saw at level 2, a saw prefab per level
	static InGameScene SawDive()
	{
		return Dive(PowerType.SAW, PowerLevel.LEVEL_2, s => {
			SawPower saw = Child(s.m_prefabs, "mine_05").AddComponent<SawPower>();
			GameObject[] levels = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				SawSetup setup = Child(s.m_prefabs, "Saw" + (i + 1)).AddComponent<SawSetup>();
				// Each level's setup has a dive saw and a float saw, both 4 by 4 trigger boxes
				// that kill.
				setup.m_diveSaw = Damage(setup.gameObject, "DiveSaw", 4, 4);
				setup.m_floatSaw = Damage(setup.gameObject, "FloatSaw", 4, 4);
				levels[i] = setup.gameObject;
			}
			saw.m_sawLvl1 = levels[0]; saw.m_sawLvl2 = levels[1]; saw.m_sawLvl3 = levels[2]; saw.m_sawLvl4 = levels[3]; saw.m_sawLvl5 = levels[4];
			s.m_powers.m_saw = saw.gameObject;
		});
	}

	[Fact]
	public void Saw_OfItsLevel_CutsWhileBurstingForTwoSeconds_AndAlwaysWhileFloating()
	{
		InGameScene scene = SawDive();
		// The saw under the mine's power container is the level 2 clone. Its dive saw must be off
		// until the burst starts.
		SawSetup diveSaw = scene.m_player.m_minePowerContainer.GetComponentsInChildren<SawSetup>(true)[0];
		Assert.Equal("Saw2(Clone)", diveSaw.name);
		Assert.False(diveSaw.m_diveSaw.activeSelf);

		Target side = Fish(scene, 2, -4);
		scene.m_touch.SimulateDown();
		scene.Run(0.3f);
		Assert.True(diveSaw.m_diveSaw.activeSelf);
		Assert.True(side.Dead);
		// After 2.3 s the player is still bursting but the dive saw is off: cutting lasts two
		// seconds per burst.
		scene.Run(2f);
		Assert.True(scene.m_player.GetBurstMode);
		Assert.False(diveSaw.m_diveSaw.activeSelf);

		Torpedo(scene);
		// The torpedo has its own SawSetup under a separate container, and its float saw is on as
		// soon as FLOAT is reached.
		SawSetup floatSaw = scene.m_player.m_torpedoPowerContainer.GetComponentsInChildren<SawSetup>(true)[0];
		Assert.True(floatSaw.m_floatSaw.activeSelf);
		Target above = Fish(scene, 2.2f, 3);
		scene.Run(1f);
		Assert.True(above.Dead);
	}

	// the repeat that turns the saw off 2 s into a burst does so once, and again 2 s into the next burst
	[Fact]
	public void Saw_TurnsOffOnceTwoSecondsIntoEachBurst()
	{
		InGameScene scene = SawDive();
		SawSetup diveSaw = scene.m_player.m_minePowerContainer.GetComponentsInChildren<SawSetup>(true)[0];
		scene.m_touch.SimulateDown();
		scene.Run(0.1f);
		int turnOffs = 0;
		// The counter is hooked 0.1 s into the burst, so it counts every turn-off from then on.
		diveSaw.GetComponent<RepeatCoroutine>().m_onCallback += () => turnOffs++;
		scene.Run(2.2f);
		scene.m_touch.SimulateUp();
		// After 2.3 s held and 2 s released, exactly one turn-off must have been counted.
		scene.Run(2f);
		Assert.Equal(1, turnOffs);

		scene.m_touch.SimulateDown();
		// In the second burst the saw is still on at 1.8 s and off by 2.2 s. The mode stays DIVE,
		// so no torpedo was made in between.
		scene.Run(1.8f);
		Assert.True(diveSaw.m_diveSaw.activeSelf);
		scene.Run(0.4f);
		Assert.False(diveSaw.m_diveSaw.activeSelf);
		Assert.Equal(PlayerPlayMode.DIVE, scene.m_player.m_playMode);
	}

	[Fact]
	public void None_FiresNothing()
	{
		// A null wire builds no weapon prefab, so after burst and float the power container must
		// have no children.
		InGameScene scene = Dive(PowerType.NONE, PowerLevel.LEVEL_1, null);
		scene.m_touch.SimulateDown();
		scene.Run(0.3f);
		Torpedo(scene);
		scene.Run(2f);

		Assert.Equal(0, scene.m_player.m_powerContainer.transform.childCount);
	}

	#region power items (J22)

	// the map's item prefab: the sprite, a renderer, the consume animator, the collider on a child
	static GameObject ItemPrefab(InGameScene scene, GameMap map)
	{
		// The prefab and sprite names come from the map enum value, e.g. "item_CORALBAY".
		GameObject prefab = Child(scene.m_prefabs, "item_" + map);
		prefab.AddComponent<tk2dSprite>().SetSprite("item_" + map);
		prefab.AddComponent<Renderer>();
		ItemCreature item = prefab.AddComponent<ItemCreature>();
		item.m_mapId = map;
		item.m_animator = prefab.AddComponent<tk2dSpriteAnimator>();
		item.m_range = new RangeFloatClass { min = 40, max = 40 };	// 2 units a second
		item.m_dieSFX = Audio.SFX_NONE;
		// The trigger collider sits on a child object and is set as the item's main collider.
		BoxCollider collider = Child(prefab, "Collider").AddComponent<BoxCollider>();
		collider.isTrigger = true;
		item.m_mainCollider = collider;
		return prefab;
	}

	// a run in the map, whose fish were all caught in earlier runs if complete; a ZoneItemManager offers the map's item
	// in zone 4, the one spawned on entering the second area (the first area is entered before the throw). The mine is
	// thrown and dives. A creature's exception, which the loop logs and goes past, fails the test.
	InGameScene ItemRun(GameMap map, bool complete, Action<InGameScene> wire, out ZoneItemManager items)
	{
		CaptureErrors("NullReferenceException");
		GameSystem gs = InGameScene.Boot();
		if (complete)
		{
			// One kill of each of the map's fish is recorded and saved. The loop is then reset and
			// the game booted again, so the run starts from the saved data.
			foreach (string fish in FishManager.Instance.getZoneFishData(map).Keys)
				GameDataManager.AddFishKillData(map, fish, 1);
			gs.GameSave.SaveGame();
			PlayerLoop.Reset();
			gs = InGameScene.Boot();
		}
		GameDataManager.BurstTankLevel = PowerLevel.LEVEL_1;
		gs.m_fishMap = map;
		ZoneItemManager manager = null;
		InGameScene scene = new InGameScene(s => {
			GameObject prefab = ItemPrefab(s, map);
			s.m_pooling.m_fishPoolingList.Add(new FishPooling { m_fish = prefab, m_numToPool = 1 });
			manager = Child(s.m_level.transform.parent.gameObject, "ZoneItemManager").AddComponent<ZoneItemManager>();
			manager.m_itemPopulation = new[] { new ItemPopulation { m_mapId = map, m_item = prefab.GetComponent<Creature>() } };
			// Only index 4 is nonzero.
			manager.m_level = new List<int> { 0, 0, 0, 0, 1 };	// serialized scene data, hidden in the inspector
			if (wire != null)
				wire(s);
		});
		// manager is assigned inside the wire callback while the scene is built.
		items = manager;
		Assert.True(scene.RunUntil(() => scene.m_player.m_playMode == PlayerPlayMode.DIVE, 2f));
		if (complete)
		{
			// the item, once spawned, swims in view at its speed
			Assert.True(scene.RunUntil(() => manager.GetComponentsInChildren<ItemCreature>().Length > 0, 2f));
			Transform item = manager.GetComponentInChildren<ItemCreature>().transform;
			// Placed 3 units above the mine, after 0.5 s the item must be 0.9 to 1.1 units off
			// sideways: 2 units/s × 0.5 s = 1.
			item.position = scene.MinePosition + new Vector3(0, 3, 0);
			scene.Run(0.5f);
			Assert.InRange(Mathf.Abs(item.position.x - scene.MinePosition.x), 0.9f, 1.1f);
		}
		return scene;
	}

	// the item ItemRun saw spawn, put in the mine's way; the mine touches it
	static void TouchItem(InGameScene scene, ZoneItemManager items)
	{
		ItemCreature[] spawned = items.GetComponentsInChildren<ItemCreature>();
		// Exactly one item must have spawned.
		Assert.Single(spawned);
		// 3 units below is in the diving mine's path; the item must die within 0.5 s.
		spawned[0].transform.position = scene.MinePosition + new Vector3(0, -3, 0);
		Assert.True(scene.RunUntil(() => spawned[0].isCreatureDie, 0.5f));
	}

	[Fact]
	public void CoralBayItem_ClearsTheWayAhead_AndRefillsThreeSecondsOfBurstFuel()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.CORALBAY, true, null, out items);
		// At a level 1 tank the burst time starts at 4 and must be 7 after the item: a gain of 3.
		Assert.Equal(4, scene.m_player.m_burstTime);
		// This fish is 7 units below, ahead of the dive; the item must kill it while the mine is
		// still short of it.
		Target ahead = Fish(scene, 2, -7);

		TouchItem(scene, items);

		Assert.True(ahead.Dead);
		Assert.Equal(7, scene.m_player.m_burstTime);
	}

	[Fact]
	public void HazardItem_FiresAFanOfFireballs_ThatExplodeOnTheFirstFish()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.HAZARD, true, s => {
			HazardBulletSpawn spawn = s.m_player.m_hazardBulletSpawn;
			// Twelve fireballs, all inactive and each pointing back at its spawner; all twelve
			// must be alive right after the touch.
			spawn.m_hazardBullet = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				GameObject ball = Child(spawn.gameObject, "Fireball");
				ball.AddComponent<BoxCollider>().isTrigger = true;
				HazardBullet bullet = ball.AddComponent<HazardBullet>();
				bullet.m_spawnner = spawn;
				bullet.m_sprite = ball.AddComponent<tk2dSprite>();
				bullet.velocity = 1;
				ball.SetActive(false);
				spawn.m_hazardBullet[i] = ball;
			}
		}, out items);

		TouchItem(scene, items);
		Assert.Equal(12, scene.m_player.m_hazardBulletSpawn.m_aliveCounter);
		Target hit = Fish(scene, 0, 8), near = Fish(scene, 3, 9);	// the fireball going up hits the first, the blast takes the second
		scene.Run(0.5f);

		Assert.True(hit.Dead);
		Assert.True(near.Dead);
	}

	[Fact]
	public void FrozenItem_OpensTheSawArmsForTheirTime()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.FROZEN, true, s => {
			FrozenExtendArm arm = s.m_player.m_frozenArmSpawn;
			// The arms stay out for m_totalTime = 2 s. Each saw sits 3 units to its side as a
			// trigger that kills.
			arm.m_totalTime = 2;
			foreach (tk2dSprite saw in new[] { arm.m_leftSawObjSprite, arm.m_rightSawObjSprite })
			{
				saw.transform.localPosition = new Vector3(saw == arm.m_leftSawObjSprite ? -3 : 3, 0, 0);
				saw.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				saw.gameObject.AddComponent<ApplyDamage>();
			}
			foreach (tk2dSprite part in new[] { arm.m_leftArmSprite, arm.m_rightArmSprite, arm.m_leftArmObjSprite, arm.m_rightArmObjSprite })
				part.gameObject.SetActive(false);
		}, out items);
		FrozenExtendArm arms = scene.m_player.m_frozenArmSpawn;

		TouchItem(scene, items);
		Assert.True(arms.m_isArmOpening);
		// This fish is placed 0.6 s after the touch, beside the left saw's x = -3, and must die
		// within 0.3 s.
		scene.Run(0.6f);
		Target beside = Fish(scene, -3, -4);
		scene.Run(0.3f);
		Assert.True(beside.Dead);
		scene.Run(1.4f);
		Assert.True(arms.m_leftArmObjSprite.gameObject.activeSelf);	// out for 2 s after opening in 0.5 s
		scene.Run(0.8f);
		Assert.False(arms.m_leftArmObjSprite.gameObject.activeSelf);
		Assert.False(arms.m_isArmOpening);
	}

	[Fact]
	public void BlueHoleItem_ShocksTheFishTouchingTheEel_ForItsTime()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.BLUEHOLE, true, s => {
			BlueHoleEletricEel eel = s.m_player.m_blueHoleSpawn;
			// The eel's box is 5 by 5 and its interval is 1. It starts inactive, so activation
			// after the touch shows the item worked.
			eel.m_intervalTime = 1;
			eel.GetComponent<BoxCollider>().size = new Vector3(5, 5, 1);
			eel.gameObject.SetActive(false);
		}, out items);
		BlueHoleEletricEel eel = scene.m_player.m_blueHoleSpawn;

		TouchItem(scene, items);
		Assert.True(eel.gameObject.activeSelf);
		Target beside = Fish(scene, 2, -4);
		scene.Run(0.3f);
		Assert.True(beside.Dead);
		// 1.8 s after the touch the eel must be off again.
		scene.Run(1.5f);
		Assert.False(eel.gameObject.activeSelf);
	}

	[Fact]
	public void ConsumedItem_HandedOutAgainByThePool_StaysInPlayUntilConsumedAgain()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.CORALBAY, true, null, out items);
		ItemCreature item = items.GetComponentInChildren<ItemCreature>();
		TouchItem(scene, items);
		for (int i = 0; i < 2; i++)
		{
			// The consumed item must go back to the pool, shown by its object turning inactive.
			Assert.True(scene.RunUntil(() => !item.gameObject.activeSelf, 0.5f));	// back in the pool
			// Assert.Same checks that the pool hands back the very object that was consumed.
			Assert.Same(item, scene.Spawn<ItemCreature>(items.m_itemPopulation[0].m_item.gameObject, scene.MinePosition + new Vector3(0, 3, 0)));
			scene.Run(0.5f);
			// Half a second later the item must still be active, not consumed again straight away.
			// The loop runs twice to show each reuse behaves alike.
			Assert.True(item.gameObject.activeSelf);
			item.transform.position = scene.MinePosition + new Vector3(0, -3, 0);
			Assert.True(scene.RunUntil(() => item.isCreatureDie, 0.5f));
		}
	}

	[Fact]
	public void CollectionIncomplete_NoItemSpawns()
	{
		ZoneItemManager items;
		InGameScene scene = ItemRun(GameMap.CORALBAY, false, null, out items);
		scene.Run(1f);

		// Unity's == also holds for a destroyed component, so this passes whether the manager was
		// never made or was removed. No item may exist anywhere under the level's parent, inactive
		// ones included.
		Assert.True(items == null);
		Assert.Empty(scene.m_level.transform.parent.GetComponentsInChildren<ItemCreature>(true));
	}

	#endregion
}
