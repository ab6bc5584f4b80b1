/*
 * Spawns a zone's fish from the pool assigned to the current day of the week. m_numOfTotalFish
 * sets how many are drawn, with replacement. No gold fish are marked, since OnCreatedCreatureList
 * keeps the empty base version.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UniqueZoneDefination{
	public int m_numOfTotalFish;
}

public class ZoneUniqueManager : ZoneController {
	public Creature[] m_sundayFish;
	public Creature[] m_mondayFish;
	public Creature[] m_tuesdayFish;
  	public Creature[] m_wednesdayFish;
  	public Creature[] m_thursdayFish;
  	public Creature[] m_fridayFish;
  	public Creature[] m_saturdayFish;
	
    [HideInInspector]
    public List<UniqueZoneDefination> m_level;
	protected override List<Creature> SpawnCreature(int index)
	{
		if ( index > m_level.Count - 1 ){
			return null;
		}
		
		List<Creature> tempCreature = new List<Creature>();
		
		// Zero or negative totals return an empty list rather than null.
		int num = m_level[index].m_numOfTotalFish;
		
		if (num > 0)
		{
			for (int i = 0; i < num; i++)
			{
				// Read as a UTC day on every iteration, so the day changes at UTC midnight rather
				// than local midnight. A spawn that runs across that moment can mix two days'
				// fish.
				switch(System.DateTime.UtcNow.DayOfWeek)
				{
				case System.DayOfWeek.Sunday:
					// A null or empty array for the day adds nothing, so that day's zones spawn no
					// fish.
					if(m_sundayFish != null && m_sundayFish.Length > 0)
						tempCreature.Add(m_sundayFish[Random.Range(0, m_sundayFish.Length)]);
					break;
				case System.DayOfWeek.Monday:
					if(m_mondayFish != null && m_mondayFish.Length > 0)
						tempCreature.Add(m_mondayFish[Random.Range(0, m_mondayFish.Length)]);
					break;
				case System.DayOfWeek.Tuesday:
					if(m_tuesdayFish != null && m_tuesdayFish.Length > 0)
						tempCreature.Add(m_tuesdayFish[Random.Range(0, m_tuesdayFish.Length)]);
					break;
				case System.DayOfWeek.Wednesday:
					if(m_wednesdayFish != null && m_wednesdayFish.Length > 0)
						tempCreature.Add(m_wednesdayFish[Random.Range(0, m_wednesdayFish.Length)]);
					break;
				case System.DayOfWeek.Thursday:
					if(m_thursdayFish != null && m_thursdayFish.Length > 0)
						tempCreature.Add(m_thursdayFish[Random.Range(0, m_thursdayFish.Length)]);
					break;
				case System.DayOfWeek.Friday:
					if(m_fridayFish != null && m_fridayFish.Length > 0)
						tempCreature.Add(m_fridayFish[Random.Range(0, m_fridayFish.Length)]);
					break;
				case System.DayOfWeek.Saturday:
					if(m_saturdayFish != null && m_saturdayFish.Length > 0)
						tempCreature.Add(m_saturdayFish[Random.Range(0, m_saturdayFish.Length)]);
					break;
				}
			}
	    }
		
		return tempCreature;
	}
	
	/// <summary>
	/// Indices past the last level wrap back into the levels from m_loopZoneIndexStart onward. With
	/// 6 levels and a start of 4, index 8 maps to (8-4)%2+4 = 4.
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
