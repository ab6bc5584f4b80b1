/*
 * Writes one statistics panel: a title, a summary line built from a localized format string, and
 * rows of top scores, each with its weapon and date.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatisticMiniContent : MonoBehaviour
{
    public tk2dTextMesh title;
    public tk2dTextMesh m_secondaryRecords;
    public tk2dTextMesh[] m_topScores;
    public tk2dTextMesh[] m_topWeapons;
    public tk2dTextMesh[] m_topDates;

	void Start ()
    {
        // Turning off useGUILayout skips Unity's OnGUI layout pass for this behaviour.
        useGUILayout = false;
	}

    /// <summary>
    /// Counts use the "N0" format, which groups digits with no decimals, for example 1234567 as
    /// "1,234,567" under an English culture. The overload with quest and mission counts uses the
    /// overall template with two more arguments.
    /// </summary>
    public void setFirstPart(string _name,ulong _totalKilled,ulong _totalDepth,int _playTime)
    {
        Util.Settk2dTextMesh(title, _name);
        Util.Settk2dTextMesh(m_secondaryRecords, string.Format(StringTable.GetString(StringEnum.STATISTIC_FIRST), _totalKilled.ToString("N0"), _totalDepth.ToString("N0"), _playTime.ToString("N0")));
    }

    public void setFirstPart(string _name, ulong _totalKilled, ulong _totalDepth, int _playTime, int _questCount, int _missionCount)
    {
        Util.Settk2dTextMesh(title, _name);
        Util.Settk2dTextMesh(m_secondaryRecords, string.Format(StringTable.GetString(StringEnum.STATISTIC_OVERALL)
                                                               , _totalKilled.ToString("N0")
                                                               , _totalDepth.ToString("N0")
                                                               , _playTime.ToString("N0")
                                                               , _questCount.ToString("N0")
                                                               , _missionCount.ToString("N0")));
    }

    public void setScoreContent(List<BestScoreStruct> _list)
    {
        // Each slot a shows rank a+1. Slots past the end of the list get the rank with an empty
        // score and a blank weapon and date, so m_topWeapons and m_topDates need at least as many
        // entries as m_topScores.
        for (int a = 0; a < m_topScores.Length; a ++)
        {
            if (a < _list.Count)
            {
                Util.Settk2dTextMesh(m_topScores[a], string.Format(StringTable.GetString(StringEnum.STATISTIC_SCORE), a + 1, _list[a].score.ToString("N0")));

                // PowerType.NONE shows the localized none text instead of a shop lookup.
                if (_list[a].weapon == GlobalDefination.PowerType.NONE)
                {
                    Util.Settk2dTextMesh(m_topWeapons[a], StringTable.GetString(StringEnum.STATISTICS_NONE));
                }
                else
                {
                    Util.Settk2dTextMesh(m_topWeapons[a], MonoSingleton<ShopSystem>.Instance.getWeaponDataFromType(_list[a].weapon).name);
                }

                Util.Settk2dTextMesh(m_topDates[a], _list[a].date);
            }
            else
            {
                m_topScores[a].text = string.Format(StringTable.GetString(StringEnum.STATISTIC_SCORE), a + 1, string.Empty); 
                m_topWeapons[a].text = string.Empty;
                m_topDates[a].text = string.Empty;
            }
        }
    }
}
