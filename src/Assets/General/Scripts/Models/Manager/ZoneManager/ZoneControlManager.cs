/*
 * Turns zone definitions into lists of fish prefabs for ZoneController to spawn. Each zone entry
 * names a fish type and an amount. The amount is drawn at random from that type's prefab list.
 * Gold fish are then marked among the spawned creatures.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpawnAreaFishRecord
{
    public Vector3 m_pos;
    public GameObject m_creaturePrefab;
	public Bounds m_bounds;
	public bool m_goldFish;
}

public class ZoneControlManager : ZoneController
{
	public List<FishCreatureList> m_typeFishes;
	public List<ZoneDefinition> m_level;

	protected override List<Creature> SpawnCreature(int index)
	{
		if ( index > m_level.Count - 1 ){
			return null;
		}
		
		if ( m_level[index].m_zoneDataList == null ){
			return null;
		}
							
		List<Creature> tempCreature = new List<Creature>();

		for (int i = 0; i < m_level[index].m_zoneDataList.Count;i++)
		{
			ZoneFishData zoneData = m_level[index].m_zoneDataList[i];

			// type is 1-based. Type 1 reads m_typeFishes[0].
			CreateCreatureArray(zoneData.amount, m_typeFishes[zoneData.type-1].m_fishCreature, ref tempCreature);
		}
		
		return tempCreature;
	}
	
	protected override void OnCreatedCreatureList(int index) {
		RandomMyGoldFish(m_level[index].m_goldFishNum);
	}
	
	/// <summary>
	/// Draws without replacement from a copy, so one prefab appears at most once per entry. num
	/// must not exceed the list's count, or the draw indexes an emptied list.
	/// </summary>
	private void CreateCreatureArray(int num, List<Creature> fish, ref List<Creature> tempCreature)
	{
		List<Creature> mutableFish = new List<Creature>(fish);
		for ( int i = 0; i < num; ++i ){
			int fishting = Random.Range(0, mutableFish.Count);
			tempCreature.Add(mutableFish[fishting]);
			mutableFish.RemoveAt(fishting);				
		} 
	}
	
	/// <summary>
	/// Only indices past the end wrap back into the looping range. With m_loopZoneIndexStart 4 and
	/// 7 levels, the range has 3 zones, so index 9 gives (9-4)%3+4 = 6.
	/// </summary>
	protected override int VerifyFishZoneIndex(int index){
		// level 0, 1, 2, 3 are init zone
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

[System.Serializable]
public class ZoneDefinition {
    public List<ZoneFishData> m_zoneDataList;
    public float m_height;
	public int m_goldFishNum;
}

[System.Serializable]
public class FishCreatureList {
	public List<Creature> m_fishCreature;
}

[System.Serializable]
public class ZoneFishData {
	public int type;
    public int amount;
}
