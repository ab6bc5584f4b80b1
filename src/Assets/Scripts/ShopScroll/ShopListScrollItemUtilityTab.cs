/*
 * Utility tab that creates one ShopListUtilityItem per utility catalog entry, in catalog order,
 * and sends each row's open and close clicks to the base handler.
 */
using UnityEngine;

public class ShopListScrollItemUtilityTab : ShopListScrollItemBase {

	// Use this for initialization
	protected override void Init () {
		base.Init();

		ShopUtilityData[] datas = MonoSingleton<ShopSystem>.Instance.UtilityShopItemDatas;

		for(int i = 0; i < datas.Length; ++ i)
		{
			ShopListUtilityItem item = Instantiate(m_item) as ShopListUtilityItem;
			item.transform.parent = m_itemParent.transform;
			item.transform.localPosition = new Vector3(m_item.transform.localPosition.x, m_item.transform.localPosition.y, m_item.transform.localPosition.z);
			item.gameObject.SetActive(true);
			item.setData(datas[i]);
			item.updateData();

			item.m_onClickItemWithState += OnClickShopListItemWithState;
			m_shopItem.Add(item);
		}
		
		updateContent();
	}


	protected override void UpdateContentLength(float offset = 0)
	{
		// The offset argument is ignored, so the content is always measured 10 units shorter than
		// its rows.
		base.UpdateContentLength(-10f);
	}
}
