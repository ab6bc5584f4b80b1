/*
 * Builds the mission list for one game map as three rows cloned from m_item, in the order RARE,
 * UNIQUE, SPECIAL, each showing the mission fish that GameDataManager.Mission returns for that
 * rarity. The rows are stacked downward by collider height, and then the scroll area's content
 * length is measured. Awake sizes the visible area first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionScrollListItem : MonoBehaviour
{
	protected List<GameObject> m_missionItem;
    public tk2dCamera m_uiCamera;
    public GameObject m_topUIBg;
	public GameObject m_item;
	public GameObject m_itemParent;
	public GlobalDefination.GameMap m_gameMapMission;
    public tk2dUIScrollableArea m_scrollableArea;
    void Awake()
    {
        // The visible length is the screen height plus the top bar's local y plus 1.3; the scroll
        // bar is that length less half a thumb plus 1.3.
        m_scrollableArea.VisibleAreaLength = Mathf.Abs(m_uiCamera.ScreenExtents.height) + m_topUIBg.transform.localPosition.y + 1.3f;
        m_scrollableArea.scrollBar.scrollBarLength = m_scrollableArea.VisibleAreaLength - m_scrollableArea.scrollBar.thumbLength / 2f + 1.3f;
    }
    void Start()
	{
		Init();
	}

	protected virtual void Init()
	{
		
		m_missionItem = new List<GameObject>();

		GameObject mission_item = null;
		MissionListRowItem l_row = null;

		tk2dSpriteCollectionData spriteCollectionData =  GameSystem.Instance.getFishSpriteCollectionByMap(m_gameMapMission);

		string[] rare_fish =  GameDataManager.Mission.GetMissionFish(m_gameMapMission,GlobalDefination.FishRarity.RARE);
		string[] unique_fish = GameDataManager.Mission.GetMissionFish(m_gameMapMission,GlobalDefination.FishRarity.UNIQUE);
		string[] special_fish = GameDataManager.Mission.GetMissionFish(m_gameMapMission,GlobalDefination.FishRarity.SPECIAL);

		// Each row is cloned, parented at the template's local position and activated before Init,
		// SetRarity and SetFishSprite fill it; all three rows start at the same y.
		mission_item = Instantiate(m_item) as GameObject;
		mission_item.transform.parent = m_itemParent.transform;
		mission_item.transform.localPosition = m_item.transform.localPosition;
		mission_item.gameObject.SetActive(true);
		m_missionItem.Add(mission_item);
			l_row = mission_item.GetComponent<MissionListRowItem>();
			l_row.Init();
			l_row.SetRarity(GlobalDefination.FishRarity.RARE);
			l_row.SetFishSprite(spriteCollectionData,rare_fish);

		mission_item = Instantiate(m_item) as GameObject;
		mission_item.transform.parent = m_itemParent.transform;
		mission_item.transform.localPosition = m_item.transform.localPosition;
		mission_item.gameObject.SetActive(true);
		m_missionItem.Add(mission_item);
			l_row = mission_item.GetComponent<MissionListRowItem>();
			l_row.Init();
			l_row.SetRarity(GlobalDefination.FishRarity.UNIQUE);
			l_row.SetFishSprite(spriteCollectionData,unique_fish);

		mission_item = Instantiate(m_item) as GameObject;
		mission_item.transform.parent = m_itemParent.transform;
		mission_item.transform.localPosition = m_item.transform.localPosition;
		mission_item.gameObject.SetActive(true);
		m_missionItem.Add(mission_item);
			l_row = mission_item.GetComponent<MissionListRowItem>();
			l_row.Init();
			l_row.SetRarity(GlobalDefination.FishRarity.SPECIAL);
			l_row.SetFishSprite(spriteCollectionData,special_fish);
		
		for (int i = 1; i < m_missionItem.Count; i++)
        {
			// Each row uses the previous row's own collider height; for example, with row 0 at y 0
			// and heights of 4, row 1 goes to -4 and row 2 to -8.
			float offsetY = m_missionItem[i - 1].transform.localPosition.y - m_missionItem[i-1].GetComponent<BoxCollider>().size.y;
            m_missionItem[i].transform.localPosition = new Vector3(m_missionItem[i].transform.localPosition.x, offsetY, m_missionItem[i].transform.localPosition.z);
        }

		// Measured after stacking, so the length covers all three rows in their final places, plus
		// a 6.3 margin.
		m_scrollableArea.ContentLength = m_scrollableArea.MeasureContentLength() + 6.3f;
    }
}
