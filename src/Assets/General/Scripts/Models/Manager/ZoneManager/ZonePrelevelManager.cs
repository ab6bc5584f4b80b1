/*
 * Builds each pre-level zone from fixed per-fish counts plus extra random picks. Gold fish are
 * then marked through ZoneController.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PreLevelDefinition {
	public List<PreFishList> m_fishList;
    public float m_height;
	public int m_randomAmount;
	public int m_goldFishNum;
}

[System.Serializable]
public class PreFishList{
	public Creature m_fish;
	public int numToSpawn;
}

public class ZonePrelevelManager : ZoneController {
	public List<PreLevelDefinition> m_level;
	
	protected override List<Creature> SpawnCreature(int index)
	{
		if ( index > m_level.Count - 1 ){
			return null;
		}
		
		List<Creature> tempCreature = new List<Creature>();
		
		// Adds each entry's fish numToSpawn times.
		for (int i = 0; i < m_level[index].m_fishList.Count; i++)
		{
			PreFishList fishConfig = m_level[index].m_fishList[i];
			
			for ( int j = 0; j < fishConfig.numToSpawn; ++j  ){
				tempCreature.Add(fishConfig.m_fish);
			}
		}
        
		int randomNumber = m_level[index].m_randomAmount;
		// Extra picks are uniform over entries, whatever their numToSpawn. A zone with 2 entries
		// and m_randomAmount 3 adds 3 fish, each from either entry with equal odds.
		for ( int i = 0; i < randomNumber; ++i ){
			int k = Random.Range(0, m_level[index].m_fishList.Count);
			tempCreature.Add( m_level[index].m_fishList[k].m_fish );
		}
		
		return tempCreature;
	}
	
	protected override void OnCreatedCreatureList(int index) {
		RandomMyGoldFish(m_level[index].m_goldFishNum);
	}
	
	/// <summary>
	/// Same wrapping as the other managers: indices past the last level cycle through the levels
	/// from m_loopZoneIndexStart onward.
	/// </summary>
	protected override int VerifyFishZoneIndex(int index){
		// level 0, 1 is prelevel
		int zoneLoopStartIndex = m_loopZoneIndexStart; // beginning level index
		int newZoneAmount = m_level.Count - zoneLoopStartIndex;
		int temp = index;
		if(index > m_level.Count - 1){
			temp = (temp-zoneLoopStartIndex) % newZoneAmount;
			temp = temp + zoneLoopStartIndex;
		}
		return temp;
	}
}
