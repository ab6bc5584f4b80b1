/*
 * Weapon tab that copies the weapon catalog, sorts it by required level and creates one
 * ShopListWeaponItem per entry, wired to the base open and close handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopListScrollItemWeaponTab : ShopListScrollItemBase {
	
	protected override void Init () {
		base.Init();

		List<ShopWeaponData> datas = new List<ShopWeaponData>();
		// Sorting the copy leaves the singleton's array in its own order.
		datas.AddRange(MonoSingleton<ShopSystem>.Instance.WeaponShopItemDatas);
		// List.Sort is not stable, so weapons with equal levels may appear in any order.
		datas.Sort((ShopWeaponData x, ShopWeaponData y)=>{return x.level.CompareTo(y.level);});
		
		for(int i = 0; i < datas.Count; ++ i)
		{
			ShopListWeaponItem item = Instantiate(m_item) as ShopListWeaponItem;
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
}
