/*
 * Premium tab that builds one row per premium catalog entry and picks the prefab by entry type,
 * falling back to the generic m_item. Only the free-gold row can expand. Its action button toggles
 * m_prevClickIndex between -1 and its own index, and its own update callback re-stacks the list.
 * updatePrice pushes store prices into every row.
 */
using UnityEngine;

public class ShopListScrollItemPremiumTab : ShopListScrollItemBase {

	public ShopListBaseItem m_itemFreeGold;
	public ShopListBaseItem m_itemEnergyCap;
	public ShopListBaseItem m_itemDoubleCoins;

	protected int m_freeGoldIndex;

	protected override void Init()
	{
		base.Init();
		
		ShopPremiumData[] datas = MonoSingleton<ShopSystem>.Instance.PremiumShopItemDatas;
		
		for(int i = 0; i < datas.Length; ++ i)
		{
			ShopListBaseItem item = getObjectAccordingToType(datas[i].type);
			ShopListPremiumItemBase instance = Instantiate(item) as ShopListPremiumItemBase;
			instance.transform.parent = m_itemParent.transform;
			// Every copy starts at the template's position; the updateContent call after the loop
			// moves all rows after the first into place.
			instance.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, item.transform.localPosition.z);
			instance.gameObject.SetActive(true);
			instance.setData(datas[i]);
			instance.updateData();

			if(datas[i].type == ShopPremiumType.FREE_GOLD)
			{
				// If the catalog held more than one free-gold entry, the last one's index would be
				// kept.
				m_freeGoldIndex = i;
				instance.m_onClickedActionButton += onClickedActionButton;
				(instance as ShopListPremiumFreeGoldItem).m_onUpdateCalled += updateContent;
			}
			
			m_shopItem.Add(instance);
		}
		
		updateContent();
	}

	public override void OnShow()
	{
		if(m_prevClickIndex != -1)
		{
			(m_shopItem[m_freeGoldIndex] as ShopListPremiumFreeGoldItem).SetItemState(ItemState.CLOSED);
			updateContent();
			m_prevClickIndex = -1;
		}
		SetScrollPosition(0f);
	}

	protected void onClickedActionButton(ShopListBaseItem item)
	{
		// Toggles between collapsed (-1) and the free-gold row, then re-stacks the rows.
		m_prevClickIndex = m_prevClickIndex == -1 ? m_freeGoldIndex : -1;
		updateContent();
	}

	protected ShopListBaseItem getObjectAccordingToType(ShopPremiumType type)
	{
		switch(type)
		{
		case ShopPremiumType.FREE_GOLD :
			return m_itemFreeGold;
		case ShopPremiumType.DOUBLE_COIN : 
			return m_itemDoubleCoins;
		case ShopPremiumType.ENERGY_CAP : 
			return m_itemEnergyCap;
		}
		return m_item;
	}

	public void updatePrice()
	{
		for(int i = 0; i < m_shopItem.Count; ++ i)
			(m_shopItem[i] as ShopListPremiumItemBase).updateIAPPrice();
	}
}
