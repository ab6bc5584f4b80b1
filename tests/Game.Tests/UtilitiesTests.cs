/*
 * Tests GameSystem's mission reward picks and the Version label's text, building each component
 * straight onto a bare GameObject. The reward tests use a GameSystem whose object is already
 * inactive, so it is used with no boot. The label test steps the player loop by one frame so the
 * Version component can fill in its text mesh before the check.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GlobalDefination;

// Util's weighted picks through the mission rewards, and the string table on screen.
public class UtilitiesTests : GameTest
{
	static GameSystem NewIdleGameSystem()
	{
		// the reward tables need no boot: an inactive object never runs GameSystem.Awake
		GameObject go = new GameObject("GameSystem");
		go.SetActive(false);
		return go.AddComponent<GameSystem>();
	}

	[Fact]
	public void CommonFishMission_GivesEachOfTheFiveCoinAmountsOnce()
	{
		GameSystem gs = NewIdleGameSystem();

		MissionRewardData[] rewards = gs.GetMissionRewardProbability(5, GameMap.CORALBAY, FishRarity.COMMON);

		Assert.All(rewards, r => Assert.Equal(MissionRewardType.COIN, r.type));
		// The amounts are sorted first, so pick order doesn't matter: each of the five common coin
		// amounts must come up exactly once and no other.
		Assert.Equal(new[] { 5000, 7500, 10000, 12500, 15000 }, rewards.Select(r => r.amount).OrderBy(a => a));
	}

	[Fact]
	public void SpecialFishMission_TakesGemsAndCoinsFromTheMapsTables_AtMostThreeOfAKind()
	{
		GameSystem gs = NewIdleGameSystem();
		int[] blueholeGems = { 4, 8, 12, 16, 20 };
		int[] blueholeCoins = { 8000, 16000, 24000, 32000, 40000 };

		// The picks are weighted and random, so twenty runs are made. Each run must give five
		// rewards, two or three of them gems, all taken from Bluehole's tables and with no amount
		// repeated within a kind.
		for (int run = 0; run < 20; ++run)
		{
			MissionRewardData[] rewards = gs.GetMissionRewardProbability(5, GameMap.BLUEHOLE, FishRarity.SPECIAL);

			Assert.Equal(5, rewards.Length);
			int[] gems = rewards.Where(r => r.type == MissionRewardType.GEM).Select(r => r.amount).ToArray();
			int[] coins = rewards.Where(r => r.type == MissionRewardType.COIN).Select(r => r.amount).ToArray();
			Assert.Equal(5, gems.Length + coins.Length);
			Assert.InRange(gems.Length, 2, 3);
			Assert.Subset(blueholeGems.ToHashSet(), gems.ToHashSet());
			Assert.Subset(blueholeCoins.ToHashSet(), coins.ToHashSet());
			Assert.Equal(gems.Length, gems.Distinct().Count());
			Assert.Equal(coins.Length, coins.Distinct().Count());
		}
	}

	[Fact]
	public void VersionLabel_ShowsTheStringTableTextWithTheVersion()
	{
		GameObject label = new GameObject("Version");
		tk2dTextMesh text = label.AddComponent<tk2dTextMesh>();
		label.AddComponent<Version>();

		// One frame at 60 fps gives the Version component its chance to run and write the label.
		PlayerLoop.Step(1f / 60f);

		Assert.Equal("Version " + DATA_VERSION_NUMBER, text.text);
	}
}
