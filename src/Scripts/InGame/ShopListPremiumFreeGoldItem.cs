/*
 * Premium row that expands into a stacked list of free-gold offers. updateStatus clones the
 * template offer once per offer type and stacks the clones, and the action button toggles the row.
 * When the Facebook login offer is claimed, it turns itself into the like offer and this row adds
 * an invite offer after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopListPremiumFreeGoldItem : ShopListPremiumItemBase
{
	public ShopListFreeGoldItem m_item;
	public GameObject m_itemParent;

	protected List<ShopListFreeGoldItem> m_freeItems;

	public tk2dUIItem m_uiItem;
	public GameObject m_closedGO;

	public float m_originalY;
	public float m_extendedYPerItem;

	public Vector3 m_originalColliderSize;
	public Vector3 m_originalColliderCenter;

	public Action m_onUpdateCalled;


	protected ItemState m_itemState;

	protected override void Init()
	{
		base.Init();
		m_originalY = m_bg.dimensions.y;
		SetItemState(ItemState.CLOSED);
	}

	public override void OnButtonActionClicked()
	{
		base.OnButtonActionClicked();
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_EXTEND_SHOP_ITEM);
		switch (m_itemState)
		{
			case ItemState.OPEN:
				SetItemState(ItemState.CLOSED);
				break;
			case ItemState.CLOSED:
				SetItemState(ItemState.OPEN);
				break;
		}
		if (m_onClickedActionButton != null)
		{
			m_onClickedActionButton(this);
		}
	}

	public void SetItemState(ItemState state)
	{
		m_itemState = state;
		Vector2 newDimension = m_bg.dimensions;
		BoxCollider collider = GetComponent<BoxCollider>();

		switch (m_itemState)
		{
			case ItemState.CLOSED:
				newDimension.y = m_originalY;
				m_closedGO.SetActive(false);
				collider.size = m_originalColliderSize;
				collider.center = m_originalColliderCenter;
				m_bg.dimensions = newDimension;
				SetActionButtonText(StringTable.GetString(116));  // Extend
				break;
			case ItemState.OPEN:
				m_closedGO.SetActive(true);
				// Open height grows per offer: an original of 100, 40 per offer and 5 offers give
				// 300. This needs m_freeItems, so updateStatus must run before the row is opened.
				newDimension.y = m_originalY + m_freeItems.Count * m_extendedYPerItem;
				m_bg.dimensions = newDimension;
				SetActionButtonText(StringTable.GetString(117)); // Hide
				// The open state refits the collider to the UI item instead of setting size and
				// center.
				tk2dUIItemHelper.FixColliderBounds(m_uiItem);
				break;
		}
	}

	public override void updateData()
	{
		SetName(m_data.name);
		updateItemPortrait();
		updateStatus();
	}

	protected override void updateItemPortrait()
	{
		SetItemSprite(m_data.sprite_name);
	}

	protected override void updateStatus()
	{
		// A fresh list is built on each call. Once the login reward is given it holds FB_LIKE and
		// FB_INVITE, before that FB_LOGIN, followed in every case by Twitter, YouTube and video.
		m_freeItems = new List<ShopListFreeGoldItem>();

		List<GlobalDefination.FreeGoldType> _freeItemType = new List<GlobalDefination.FreeGoldType>();

		if (GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_LOGIN))
		{
			_freeItemType.Add(GlobalDefination.FreeGoldType.FB_LIKE);
			_freeItemType.Add(GlobalDefination.FreeGoldType.FB_INVITE);
		}
		else
		{
			_freeItemType.Add(GlobalDefination.FreeGoldType.FB_LOGIN);
		}

		_freeItemType.Add(GlobalDefination.FreeGoldType.TWITTER);
		_freeItemType.Add(GlobalDefination.FreeGoldType.UTUBE);
		_freeItemType.Add(GlobalDefination.FreeGoldType.VIDEO);

		for (int i = 0; i < _freeItemType.Count; i++)
		{
			GameObject _obj = Instantiate(m_item.gameObject) as GameObject;
			_obj.transform.parent = m_itemParent.transform;
			// Every clone starts at the template's position; updateContent moves all but the first
			// into place.
			_obj.transform.localPosition = m_item.transform.localPosition;
			_obj.gameObject.SetActive(true);
			ShopListFreeGoldItem _item = _obj.GetComponent<ShopListFreeGoldItem>();
			_item.setType(_freeItemType[i]);
			if (_freeItemType[i] == GlobalDefination.FreeGoldType.FB_LOGIN)
			{
				_item.setDelegate(onFBLogin);
			}
			_item.updateData();
			m_freeItems.Add(_item);
		}
		updateContent();
	}

	void onFBLogin()
	{
		GameObject _obj = Instantiate(m_item.gameObject) as GameObject;
		_obj.transform.parent = m_itemParent.transform;
		_obj.transform.localPosition = m_item.transform.localPosition;
		_obj.gameObject.SetActive(true);
		ShopListFreeGoldItem _item = _obj.GetComponent<ShopListFreeGoldItem>();
		_item.setType(GlobalDefination.FreeGoldType.FB_INVITE);
		_item.updateData();
		// Inserted at index 1, right after the login row that has just become the like offer,
		// matching the order updateStatus uses once login is given.
		m_freeItems.Insert(1, _item);
		
		SetItemState(ItemState.OPEN);
		updateContent();
		if (m_onUpdateCalled != null)
			m_onUpdateCalled();
	}

	protected void updateContent()
	{
		// Stacks each offer below the previous one by the previous collider height: a first offer
		// at y 0 with height 80 puts the second at -80 and the third at -160. The first offer
		// keeps its position.
		for (int i = 1; i < m_freeItems.Count; i++)
		{
			float _newY = m_freeItems[i - 1].transform.localPosition.y - m_freeItems[i - 1].GetComponent<BoxCollider>().size.y; 

			m_freeItems[i].transform.localPosition = new Vector3(m_freeItems[i].transform.localPosition.x, _newY, m_freeItems[i].transform.localPosition.z);
		}
	}
}
