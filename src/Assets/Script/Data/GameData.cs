/*
 * Plain data holders for saved player progress: banks, utility power levels, fish collections,
 * lives, the last map and power played, and per-map records. Classes ending in V090 keep an older
 * field layout beside the current class of the same name, which drops one field. GameMapData is
 * the only class with behaviour: it clamps its running meter total, counts plays, and keeps a
 * short descending list of the best scores for its own map.
 */
using System;
using System.Collections.Generic;
using static GlobalDefination;

public class FreeGoldData
{
	public List<GlobalDefination.FreeGoldType> freeGold;
	public int facebookFriendCount;
	
	public FreeGoldData()
	{
		// Starts at -1, a value no real friend count takes, while freeGold starts as an empty
		// list.
		this.facebookFriendCount = -1;
		this.freeGold = new List<GlobalDefination.FreeGoldType>();
	}
}

public class GameDataV090
{
	public int PlayerGoldBank { get; set; }
	public int PlayerGemBank { get; set; }
	public int PlayerTotalGoldEarn { get; set; }
	
	public GlobalDefination.PremiumRewardDoubleCoin PlayerPremiumDoubleCoin { get; set; }

	public int PlayerMissionCount { get; set; }
	public int PlayerQuestCount { get; set; }
	public GameDataV090()
	{

	}
}

#region GameData - v0/9/1/1
/// <summary>
/// Same fields as GameDataV090 except PlayerTotalGoldEarn, which this layout no longer carries.
/// </summary>
public class GameData
{
	public int PlayerGoldBank { get; set; }
   	public int PlayerGemBank { get; set; }
	public GlobalDefination.PremiumRewardDoubleCoin PlayerPremiumDoubleCoin { get; set; }
	public int PlayerMissionCount { get; set; }
	public int PlayerQuestCount { get; set; }

	public GameData()
	{

	}
}
#endregion

public class UtilityDataV090
{
	public GlobalDefination.PowerLevel EngineLevel { get; set; }
	public GlobalDefination.PowerLevel BurstTankLevel { get; set; }
	public GlobalDefination.PowerLevel FlashLightLevel { get; set; }
	public GlobalDefination.PowerLevel BoostLauncherLevel { get; set; }

	public UtilityDataV090()
	{

	}
}

#region UtilityData - v0/9/1/1
/// <summary>
/// Same as UtilityDataV090 without BoostLauncherLevel.
/// </summary>
public class UtilityData
{
	public GlobalDefination.PowerLevel EngineLevel { get; set; }
	public GlobalDefination.PowerLevel BurstTankLevel { get; set; }
	public GlobalDefination.PowerLevel FlashLightLevel { get; set; }

	public UtilityData()
	{

	}
}
#endregion

public class FishCollectionData 
{
	public Dictionary<string, int> FishListDataCoralBay { get; set; }
	public Dictionary<string, int> FishListDataHazard { get; set; }
	public Dictionary<string, int> FishListDataFrozen { get; set; }
	public Dictionary<string, int> FishListDataBluehole { get; set; }

	public FishCollectionData()
	{

	}
}


public class PlayerLifeData
{
	public int NumberOfLife;
	public int MaxNumberOfLife;
	public string LastTimerRecord = string.Empty;
}

#region LastSaveRecordData - v0/9/1/1
public class LastSaveRecordData
{
	public GlobalDefination.GameMap LastGameMapPlayed;
	public GlobalDefination.PowerType LastPowerTypePlayed;
}
#endregion


#region GameMapData - v0/9/1
public class GameMapData
{
	/// <summary>
	/// Upper bound on how many entries BestScores keeps after checkBestScore trims it.
	/// </summary>
	private const int BEST_SCORE_MAX = 3;

	public GlobalDefination.GameMap MapId;
	public GlobalDefination.GameMapLevel MapLevel;
	public int BestDepth;

	public List<BestScoreStruct> BestScores;

	public ulong TotalMeter;
	public int PlayCount;

	
   /// <summary>
   /// BestScores stays null here, so it must be assigned before checkBestScore or getHighestScore
   /// runs.
   /// </summary>
   public GameMapData()
   {
   }

	public GameMapData(GlobalDefination.GameMap gameMap, GlobalDefination.GameMapLevel gameMapLevel, int bestDepthMeter, ulong totalMeter, int playCount)
	{
		this.MapId = gameMap;
		this.MapLevel = gameMapLevel;
		this.BestDepth = bestDepthMeter;
		this.TotalMeter = totalMeter;
		this.PlayCount = playCount;
		this.BestScores = new List<BestScoreStruct>();
	}

	public void addPlayCount()
	{
		this.PlayCount++;
	}

	/// <summary>
	/// Adds while it fits and otherwise pins the total at ulong.MaxValue instead of wrapping.
	/// Example: TotalMeter = MaxValue - 5 and _meter = 10 fails the test and becomes MaxValue. An
	/// exact fit also takes the else branch, giving the same MaxValue.
	/// </summary>
	public void addMeterDepth(ulong _meter)
	{
		if (TotalMeter < ulong.MaxValue - _meter)
		{
			TotalMeter += _meter;
		}
		else
		{
			TotalMeter = ulong.MaxValue;
		}
	}

	/// <summary>
	/// Returns true only when _score is above every stored score, so an empty list always yields
	/// true. The result is fixed before the map test, so a different map can return true without
	/// storing anything. Example: [90,70,50] plus 60 returns false, sorts to [90,70,60,50], then
	/// trims to [90,70,60].
	/// </summary>
	public bool checkBestScore(GlobalDefination.GameMap map, GlobalDefination.PowerType _weapon, int _score)
	{
		bool result = true;
		for( int i = 0; i < BestScores.Count; i++ )
		{
			if(BestScores[i].score >= _score)
			{
				result = false;
				break;
			}
		}

		if( map == MapId)
		{
			try
			{
				BestScores.Add(new BestScoreStruct
				               { 
					score = _score,
					weapon = _weapon,
					date = DateTime.Now.ToShortDateString() 
				});

				if(BestScores.Count > 1)
				{
					BestScores.Sort((BestScoreStruct x, BestScoreStruct y) => {
						return y.score.CompareTo(x.score);
					});
				}	

				// One entry is added per call, so the count is at most BEST_SCORE_MAX + 1 and
				// removing that single index restores the cap.
				if(BestScores.Count > BEST_SCORE_MAX)
				{
					BestScores.RemoveAt(BEST_SCORE_MAX);
				}	
			}
			catch{

			}
		}
		return result;
	}

	/// <summary>
	/// Starts from 0, so an empty list or all non-positive scores yield 0.
	/// </summary>
	public int getHighestScore()
	{
		int highest = 0;
		for(int i=0; i<BestScores.Count; ++i)
		{
			if(BestScores[i].score > highest)
			{
				highest = BestScores[i].score;
			}
			
		}
		
		return highest;
	}
}
#endregion
