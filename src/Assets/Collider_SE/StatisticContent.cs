/*
 * Fills the statistics screen. It gives one panel per game map with its kill count, total meters,
 * play count and best scores, and an overall panel with the sums, the quest and mission counts and
 * the top three scores across all maps. Awake sizes the scroll area, and Start reads
 * GameDataManager.GameMapDataList and writes every panel in one pass.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class StatisticContent : MonoBehaviour
{
    public tk2dCamera m_uiCamera;
    public GameObject m_topUIBg;
    public tk2dUIScrollableArea m_scrollableArea;

    public StatisticMiniContent m_OverallContent;
    public StatisticMiniContent m_CoralBayContent;
    public StatisticMiniContent m_HazardContent;
    public StatisticMiniContent m_FrozenContent;
    public StatisticMiniContent m_BlueholeContent;

    void Awake()
    {
        // The visible length is the screen height plus the top bar's local y, and the content
        // length is the measured length plus that same y, with no further margin.
        m_scrollableArea.VisibleAreaLength = Mathf.Abs(m_uiCamera.ScreenExtents.height) + m_topUIBg.transform.localPosition.y;
        m_scrollableArea.scrollBar.scrollBarLength = m_scrollableArea.VisibleAreaLength + m_scrollableArea.scrollBar.thumbLength / 2f;
        m_scrollableArea.ContentLength = m_scrollableArea.MeasureContentLength()+ m_topUIBg.transform.localPosition.y;
    }

    void Start()
    {
        List<GameMapData> datalist = GameDataManager.GameMapDataList;
        List<BestScoreStruct> totalScoreList = new List<BestScoreStruct>();

        ulong  augTotalEaten = 0;
        ulong  augTotalDepth = 0;
        int augTotalPlayTime = 0;

        foreach (GameMapData mapdata in datalist)
        {
            StatisticMiniContent contentMini;
            // Any map id other than BLUEHOLE, HAZARD and FROZEN is shown in m_CoralBayContent; if
            // several such maps were listed, the last one in the list would win.
            switch (mapdata.MapId)
            {
                default:
                    contentMini = m_CoralBayContent;
                    break;
                case GlobalDefination.GameMap.BLUEHOLE:
                    contentMini = m_BlueholeContent;
                    break;
                case (GlobalDefination.GameMap.HAZARD) :
                    contentMini = m_HazardContent;
                    break;
                case (GlobalDefination.GameMap.FROZEN) :
                    contentMini = m_FrozenContent;
                    break;
            }
            GlobalDefination.GameMap map = mapdata.MapId;

            ulong killCount =  GameDataManager.getTotalFishKillCountByMap(map);
            ulong totalDepth = mapdata.TotalMeter;
            int playTime = mapdata.PlayCount;
            // Kills and meters are summed as ulong and play counts as int.
            augTotalEaten += killCount;
            augTotalDepth += totalDepth;
            augTotalPlayTime += playTime;

            contentMini.setFirstPart(MonoSingleton<ShopSystem>.Instance.getMapDataFromType(map).name
                                    , killCount
                                    , totalDepth
                                    , playTime);
            contentMini.setScoreContent(mapdata.BestScores);

            // Every map's best scores join one list, from which the overall top three are taken.
            totalScoreList.AddRange(mapdata.BestScores.ToArray());
        }

        m_OverallContent.setFirstPart(StringTable.GetString(StringEnum.OVERALL)
                                     , augTotalEaten
                                     , augTotalDepth
                                     , augTotalPlayTime
                                     , GameDataManager.QuestCount
                                     , GameDataManager.MissionCount);
        // Sorting by descending score and then cutting to 3 keeps the three highest: scores 500,
        // 900, 300, 700 become 900, 700, 500.
        if (totalScoreList.Count > 1)
        {
            totalScoreList.Sort((x, y) => y.score.CompareTo(x.score));
        }
        
        if (totalScoreList.Count > 3)
        {
            totalScoreList.RemoveRange(3, totalScoreList.Count - 3);
        }

        m_OverallContent.setScoreContent(totalScoreList);
    }
}
