/*
 * Spawns pickup items through ZoneController's flow. Only items whose map fish set is complete can
 * spawn, and m_level gives the item count per zone.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemPopulation{
	public GlobalDefination.GameMap m_mapId;
	public Creature m_item;
}

public class ZoneItemManager : ZoneController {
	public ItemPopulation[] m_itemPopulation;
    [HideInInspector]
    public List<int> m_level;
	protected List<Creature> m_itemCreatureList;//Item on different map
	
	protected override void Init(){
		base.Init();
		
		m_itemCreatureList = new List<Creature>();
		//Pick up the fish div by different map
		for( int i = 0; i < m_itemPopulation.Length; ++i ){
			// Only maps whose fish set is complete contribute their item.
			if( FishManager.Instance.isFishSetComplete(m_itemPopulation[i].m_mapId) ){
				m_itemCreatureList.Add(m_itemPopulation[i].m_item);
			}
		}
		
		// With no eligible items it unsubscribes both handlers and destroys itself, so it never
		// spawns.
		if ( m_itemCreatureList.Count == 0 ){
			Singleton<LevelControlManager>.Instance.m_onPlayerEnterSpawnArea -= OnPlayerEnterSArea;
			Singleton<LevelControlManager>.Instance.m_onPlayerExitSpawnArea -= OnPlayerExitSArea;
			
			Destroy(gameObject);
		}
	}
	
	protected override List<Creature> SpawnCreature(int index)
	{
        if (index > m_level.Count - 1)
		{
			return null;
		}
		
		List<Creature> tempCreature = new List<Creature>();
		
		// Each m_level entry is a plain item count. Zero or negative spawns nothing.
		int num = m_level[index];
		
		if (num > 0)
		{
			for (int i = 0; i < num; i++)
			{
				// Drawn with replacement, so one item can repeat.
				tempCreature.Add(m_itemCreatureList[Random.Range(0, m_itemCreatureList.Count)]);
			}
	    }
		
		return tempCreature;
	}
	
	protected override int VerifyFishZoneIndex(int index){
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
