/*
 * Builds the fish collection grid for one game map. It reads the map's fish definitions and the
 * player's kill counts, sorts them, and fills rows of three cards cloned from the template row
 * m_item. Rows are then stacked downward by the template's collider height, an optional
 * ultimate-reward block is placed below the last row, and the scroll area's content length is
 * measured from the result. Awake sizes the visible area from the camera before Start builds the
 * content.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CollectionScrollListItem : MonoBehaviour
{
    /// <summary>
    /// Cards per row; it must not exceed the number of cards in each row prefab's
    /// CollectionListRowItem.
    /// </summary>
    int CARD_PER_ROW = 3;
	protected List<GameObject> m_collectionItem;
    public tk2dCamera m_uiCamera;
    public GameObject m_topUIBg;
    public int m_numOfItem = 0;
	public GameObject m_item;
	public GameObject m_itemParent;
    public GameObject m_ultimateReward;
	public GlobalDefination.GameMap m_gameMapCollection;
    public tk2dUIScrollableArea m_scrollableArea;

    void Awake()
    {
        // The visible length is the screen height plus the top bar's local y plus a 1.3 margin.
        // The scroll bar length follows from it, less half a thumb plus 1.
        m_scrollableArea.VisibleAreaLength = Mathf.Abs(m_uiCamera.ScreenExtents.height) + m_topUIBg.transform.localPosition.y + 1.3f;
        m_scrollableArea.scrollBar.scrollBarLength = m_scrollableArea.VisibleAreaLength - m_scrollableArea.scrollBar.thumbLength / 2f + 1f;
    }

	void Start()
	{
		Init();
	}

	protected virtual void Init()
	{
		
		m_collectionItem = new List<GameObject>();

        List<FishAssetData> collectionAssetData = new  List<FishAssetData>();

        Dictionary<string, int> KillData = GameDataManager.getFishKillDataFromMap(m_gameMapCollection);
        Dictionary<string,FishData> zoneFishData = FishManager.Instance.getZoneFishData(m_gameMapCollection);

        foreach( var data in zoneFishData )
        {
            FishAssetData dataItem = new FishAssetData();

            //fill in all the data before sort
            dataItem.name = data.Value.name;
            dataItem.spriteName = data.Value.sprite_name;
            dataItem.type = (int)data.Value.type;
            // A fish counts as unlocked once the kill data has an entry under its sprite name,
            // even with a count of 0; otherwise it stays locked and numKill stays 0.
            if(KillData.ContainsKey(dataItem.spriteName))
            {
                dataItem.locked = false;
                int killCount = 0;
                KillData.TryGetValue(dataItem.spriteName,out killCount);
                dataItem.numKill = killCount;
            }
            else
            {
                dataItem.locked = true;
            }
            collectionAssetData.Add(dataItem);
        }   
        //sort the collection list data before create card
        collectionAssetData = collectionAssetData.OrderBy(x => x.type ).OrderBy(x => x.locked ).ToList();
        
        int totalCollectionDataCount = zoneFishData.Count;
        // The row count rounds up: 7 fish make ceil(7/3) = 3 rows, and the last row shows only
        // index 6, with its cards 1 and 2 hidden below.
        int totalRows = Mathf.CeilToInt(totalCollectionDataCount * 1.0f / CARD_PER_ROW);

        tk2dSpriteCollectionData spriteCollectionData = GameSystem.Instance.getFishSpriteCollectionByMap(m_gameMapCollection);
        for (int i = 0; i < totalRows; i++)
        {
			// Each row is a clone of the template, parented under m_itemParent at the template's
			// local position and activated; its y is fixed after all rows exist.
			GameObject collection_item = Instantiate(m_item) as GameObject;
			collection_item.transform.parent = m_itemParent.transform;
			collection_item.transform.localPosition = m_item.transform.localPosition;
			collection_item.gameObject.SetActive(true);
            m_collectionItem.Add(collection_item);

            for(int j = 0 ; j < CARD_PER_ROW ; j++)
            {   
                int index = i * CARD_PER_ROW + j;
                //check if index is out of data's bound
                //if true set that card to inactive
                if(index >= totalCollectionDataCount)
                {
                    collection_item.GetComponent<CollectionListRowItem>().SetCardActiveAt(j,false);
                    continue;
                }
                //else fill in the detail of that card
                string name         = collectionAssetData[index].name;
                string spriteName   = collectionAssetData[index].spriteName;
                int type            = collectionAssetData[index].type;
                bool locked         = collectionAssetData[index].locked;
                int numKill         = collectionAssetData[index].numKill;
                
                CollectionListRowItem l_item = collection_item.GetComponent<CollectionListRowItem>();

                l_item.GetCardAt(j).SetMainFishSprite(spriteCollectionData,spriteName);
                l_item.GetCardAt(j).SetMainFishTitle(name);
                // The stored int is cast back to FishRarity; a value that matches no case leaves
                // the card's default tag.
                switch((GlobalDefination.FishRarity)type)
                {
                    case GlobalDefination.FishRarity.COMMON:
                        collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetMainFishIdentity(GlobalDefination.FishRarity.COMMON);
                    break;
                    case GlobalDefination.FishRarity.RARE:
                        collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetMainFishIdentity(GlobalDefination.FishRarity.RARE);
                    break;
                    case GlobalDefination.FishRarity.SPECIAL:
                        collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetMainFishIdentity(GlobalDefination.FishRarity.SPECIAL);
                    break;
                    case GlobalDefination.FishRarity.UNIQUE:
                        collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetMainFishIdentity(GlobalDefination.FishRarity.UNIQUE);
                    break;
                }
                
                collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetTotalKill(numKill);
                // A locked fish is set up in full first, then SetUnidentityFish overrides its
                // title and hides its tag and kill row.
                if (locked)
                {
                    collection_item.GetComponent<CollectionListRowItem>().GetCardAt(j).SetUnidentityFish();
                }
            }
        }

        // Row i is placed one template collider height below row i-1. After the loop, offsetY
        // holds the last row's y, or the template's y if there is only one row.
        float offsetY = m_item.transform.localPosition.y;
		float rowHeight = m_item.GetComponent<BoxCollider>().size.y;
		for (int i = 1; i < m_collectionItem.Count; i++)
        {
			offsetY = m_collectionItem[i - 1].transform.localPosition.y - rowHeight;
            m_collectionItem[i].transform.localPosition = new Vector3(m_collectionItem[i].transform.localPosition.x, offsetY, m_collectionItem[i].transform.localPosition.z);
        }

		//set the ultimatereward up

		if(m_ultimateReward != null)
		{
            GameObject reward = Instantiate(m_ultimateReward) as GameObject;
            reward.transform.parent = m_itemParent.transform;

            Vector2 pos = m_ultimateReward.transform.localPosition;
            // The reward goes one row height plus its own collider height below the last row's y;
            // because pos is a Vector2, its z becomes 0.
            pos.y = offsetY - (rowHeight + m_ultimateReward.GetComponent<BoxCollider>().size.y);
            reward.transform.localPosition = pos;
			reward.gameObject.SetActive(true);
		}

		// The content length adds margins of 1.3 and 5.0 to what MeasureContentLength reports
		// after all rows and the reward are placed.
		m_scrollableArea.ContentLength = m_scrollableArea.MeasureContentLength() + 1.3f + 5.0f;
	}
}

/// <summary>
/// Card data for one fish, gathered before sorting; type holds the fish's rarity as an int.
/// </summary>
public class FishAssetData
{
    public string name { get; set; }
    public string spriteName { get; set; }
    public int type { get; set; }
    public bool locked { get; set; }
    public int numKill { get; set; }
}
