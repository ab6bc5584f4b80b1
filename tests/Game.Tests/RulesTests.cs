/*
 * Checks GameSystem's value tables, the gold and gem banks, and the map score and depth records
 * without loading any scene. Each test either adds a bare GameSystem to a new GameObject or calls
 * GameDataManager's statics directly, sets the inputs, and compares the results with fixed
 * expected values. The bank tests run once per currency, through two helpers that pick the gold or
 * the gem call. One test writes a private static field through reflection to check that the stored
 * bank value survives such a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// GameSystem's boost and utility tables, GameDataManager's banks and GameMapData's records.
public class RulesTests : GameTest
{
	static GameSystem NewGameSystem()
	{
		// A bare component with no scene around it, enough for the table lookups.
		return new GameObject("GameSystem").AddComponent<GameSystem>();
	}

	#region GameSystem tables

	[Theory]
	[InlineData(BoostLayer.NONE, 0f, 0, 1f, 0f)]
	[InlineData(BoostLayer.LAYER_1, 150f, 1, 0.7f, 2.5f)]
	[InlineData(BoostLayer.LAYER_2, 300f, 2, 0.4f, 5f)]
	public void BoostLayers_GiveBlasterShieldTinyMineAndUltimateValues(BoostLayer layer, float blaster, int shield, float tinyMine, float ultimate)
	{
		// One layer is set on all four settings, so that each row checks the four lookups
		// together.
		GameSystem gs = NewGameSystem();
		gs.BoostType = layer;
		gs.ShieldLevel = layer;
		gs.TinyMineLevel = layer;
		gs.MineUltimateLevel = layer;

		Assert.Equal(blaster, gs.GetBoostTypeValue);
		Assert.Equal(shield, gs.GetShieldLevelValue);
		// Precision 4, because values such as 0.7 are not exact in float.
		Assert.Equal(tinyMine, gs.GetTinyMineLevelValue, 4);
		Assert.Equal(ultimate, gs.GetMineUltimateLevel);
	}

	[Theory]
	[InlineData(PowerLevel.LOCKED, 400f, 50f, 0f)]
	[InlineData(PowerLevel.NONE, 400f, 50f, 0f)]
	[InlineData(PowerLevel.LEVEL_1, 600f, 60f, 4f)]
	[InlineData(PowerLevel.LEVEL_4, 1800f, 78f, 10f)]
	[InlineData(PowerLevel.LEVEL_5, 0f, 100f, 12f)]
	public void UtilityLevels_GiveTailLightAndBurstTankValues(PowerLevel level, float tail, float light, float burstTank)
	{
		GameSystem gs = NewGameSystem();
		GameDataManager.EngineLevel = level;
		GameDataManager.FlashLightLevel = level;
		GameDataManager.BurstTankLevel = level;

		Assert.Equal(tail, gs.GetTailLevelValue);
		Assert.Equal(light, gs.GetLightAreaValue);
		Assert.Equal(burstTank, gs.GetBurstTankTimerValue);
	}

	[Fact]
	public void UpgradingAUtility_QueuesTheBoostItUnlocks_Once()
	{
		GameSystem gs = NewGameSystem();

		// Engine 2 queues Speed Burst's first layer and Burst tank 3 queues the blaster's second;
		// the shield entry comes from CheckBoostUnlock at level 8.
		gs.SetShopUtilityItem(ShopUtility.ENGINE, PowerLevel.LEVEL_2);
		gs.SetShopUtilityItem(ShopUtility.BURST_TANK, PowerLevel.LEVEL_3);
		gs.SetShopUtilityItem(ShopUtility.FLASH_LIGHT, PowerLevel.LEVEL_3);	// unlocks nothing
		gs.CheckBoostUnlock(BoostType.SHIELD, 8);

		Assert.Equal(PowerLevel.LEVEL_2, GameDataManager.EngineLevel);
		Assert.Equal(PowerLevel.LEVEL_3, gs.CheckShopUtlityUnlock(ShopUtility.BURST_TANK));
		Assert.Equal(new[] {
			new KeyValuePair<BoostType, BoostCategory>(BoostType.SPEED_BURST, BoostCategory.SELECTED_1),
			new KeyValuePair<BoostType, BoostCategory>(BoostType.BLASTER, BoostCategory.SELECTED_2),
			new KeyValuePair<BoostType, BoostCategory>(BoostType.SHIELD, BoostCategory.SELECTED_2) }, gs.getUnlockQueues());
		// Reading the queue empties it, so a second read returns nothing.
		Assert.Empty(gs.getUnlockQueues());
	}

	[Theory]
	[InlineData(3, BoostCategory.SELECTED_1)]
	[InlineData(4, BoostCategory.SELECTED_2)]
	[InlineData(7, BoostCategory.SELECTED_2)]
	[InlineData(8, BoostCategory.NONE)]
	public void ShieldLockedCategory_FollowsPlayerLevel(int playerLevel, BoostCategory locked)
	{
		GameSystem gs = NewGameSystem();
		GameDataManager.PlayerLevel = playerLevel;

		Assert.Equal(locked, gs.GetShieldLockedCategory());
	}

	[Theory]
	[InlineData(PowerLevel.LOCKED, BoostCategory.SELECTED_1, BoostCategory.SELECTED_1)]
	[InlineData(PowerLevel.NONE, BoostCategory.SELECTED_1, BoostCategory.SELECTED_1)]
	[InlineData(PowerLevel.LEVEL_1, BoostCategory.SELECTED_2, BoostCategory.SELECTED_1)]
	[InlineData(PowerLevel.LEVEL_2, BoostCategory.SELECTED_2, BoostCategory.SELECTED_2)]
	[InlineData(PowerLevel.LEVEL_3, BoostCategory.NONE, BoostCategory.NONE)]
	public void UtilityLockedCategories_FollowTheirUtilityLevel(PowerLevel level, BoostCategory blaster, BoostCategory engineAndLight)
	{
		GameSystem gs = NewGameSystem();
		GameDataManager.BurstTankLevel = level;
		GameDataManager.EngineLevel = level;
		GameDataManager.FlashLightLevel = level;

		Assert.Equal(blaster, gs.GetBlasterLockedCategory());
		Assert.Equal(engineAndLight, gs.GetBoosterLockedCategory());
		Assert.Equal(engineAndLight, gs.GetTinyMineLockedCategory());
	}

	#endregion

	#region GameDataManager banks

	static void InitBank(MissionRewardType type, int amount)
	{
		// Any type other than COIN goes to the gem bank.
		if (type == MissionRewardType.COIN) GameDataManager.initGoldBank(amount);
		else GameDataManager.initGemBank(amount);
	}

	static int BankSaveData(MissionRewardType type)
	{
		return type == MissionRewardType.COIN ? GameDataManager.getGoldBankSaveData() : GameDataManager.getGemBankSaveData();
	}

	[Theory]
	[InlineData(MissionRewardType.COIN)]
	[InlineData(MissionRewardType.GEM)]
	public void Bank_AddsSpendsRefusesAndCapsAtInt32Max(MissionRewardType type)
	{
		InitBank(type, 100);

		// 100 + 50 = 150, and spending 120 leaves 30, so 30 is enough and 31 is not.
		GameSystem.AddToBank(type, 50);
		Assert.True(GameSystem.BuyItemWith(type, 120));
		Assert.Equal(30, BankSaveData(type));
		Assert.True(GameSystem.isBankEnough(type, 30));
		Assert.False(GameSystem.isBankEnough(type, 31));

		// Adding 100 to int.MaxValue - 10 would overflow; the bank stops at int.MaxValue.
		InitBank(type, int.MaxValue - 10);
		GameSystem.AddToBank(type, 100);
		Assert.Equal(int.MaxValue, BankSaveData(type));
	}

	[Theory]
	[InlineData(MissionRewardType.COIN, "m_goldEarnBank")]
	[InlineData(MissionRewardType.GEM, "m_gemEarnBank")]
	public void Bank_ValueChangedBehindItsBack_IsRestoredFromItsPair(MissionRewardType type, string field)
	{
		InitBank(type, 500);
		// Writes 999999 into the private static field; the bank still reports 500 and grows to
		// 501, so its value comes from its pair, not from this field.
		typeof(GameDataManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 999999);

		Assert.Equal(500, BankSaveData(type));
		GameSystem.AddToBank(type, 1);
		Assert.Equal(501, BankSaveData(type));
	}

	#endregion

	#region GameMapData records

	[Fact]
	public void Scores_KeepTheBestThreeOfTheirMap_AndANewBestOnlyWhenAboveEveryMap()
	{
		GameDataManager.InitGameMapDataList(false);

		// 100 and then 300 are new bests; 200 is kept but is no best; 50 is a fourth score and
		// falls out of the top three; Hazard's 250 is stored but is below Coral Bay's 300.
		Assert.True(GameDataManager.addScoreToMap(GameMap.CORALBAY, 100, PowerType.SPIKE));
		Assert.True(GameDataManager.addScoreToMap(GameMap.CORALBAY, 300, PowerType.SAW));
		Assert.False(GameDataManager.addScoreToMap(GameMap.CORALBAY, 200, PowerType.SPIKE));
		Assert.False(GameDataManager.addScoreToMap(GameMap.CORALBAY, 50, PowerType.SPIKE));
		Assert.False(GameDataManager.addScoreToMap(GameMap.HAZARD, 250, PowerType.SPIKE));

		GameMapData coral = GameDataManager.GameMapDataList.Find(m => m.MapId == GameMap.CORALBAY);
		// Kept in descending order, with the weapon of each score stored alongside it.
		Assert.Equal(new[] { 300, 200, 100 }, coral.BestScores.Select(s => s.score));
		Assert.Equal(PowerType.SAW, coral.BestScores[0].weapon);
		Assert.Equal(250, GameDataManager.GameMapDataList.Find(m => m.MapId == GameMap.HAZARD).getHighestScore());
		Assert.Equal(300, GameDataManager.GetMostHighscoreByAllMaps());
	}

	[Fact]
	public void Depth_KeepsEachMapsBest_AndTotalMetersSaturate()
	{
		// Hazard's total starts five below ulong.MaxValue.
		GameDataManager.setGameMapData(new List<GameMapData> {
			new GameMapData(GameMap.CORALBAY, GameMapLevel.UNLOCKED, 0, 0, 0),
			new GameMapData(GameMap.HAZARD, GameMapLevel.UNLOCKED, 0, ulong.MaxValue - 5, 0) });
		ulong total;

		// 120 is a new best and 80 is not, but both add to Coral Bay's total: 120 + 80 = 200.
		Assert.True(GameDataManager.addDepthToMap(GameMap.CORALBAY, 120, out total));
		Assert.False(GameDataManager.addDepthToMap(GameMap.CORALBAY, 80, out total));
		Assert.Equal(120, GameDataManager.getGameMapBestDepthMeterByMapType(GameMap.CORALBAY));
		// Returns false, though Hazard's best becomes 100, which is below Coral Bay's 120.
		Assert.False(GameDataManager.addDepthToMap(GameMap.HAZARD, 100, out total));

		Assert.Equal(100, GameDataManager.getGameMapBestDepthMeterByMapType(GameMap.HAZARD));
		// ulong.MaxValue - 5 + 100 would wrap; the total stops at ulong.MaxValue.
		Assert.Equal(ulong.MaxValue, GameDataManager.GameMapDataList[1].TotalMeter);
		Assert.Equal(200UL, GameDataManager.GameMapDataList[0].TotalMeter);
	}

	#endregion
}
