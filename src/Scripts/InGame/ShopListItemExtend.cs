/*
 * Base for shop rows that expand and collapse on tap. Each toggle resizes the background height
 * and switches the box collider between two inspector-set sizes and centers, then reports the new
 * state to m_onClickItemWithState.
 */
using UnityEngine;
using System;

public class ShopListItemExtend : ShopListBaseItem {

	public GameObject m_openGO;
	public GameObject m_closedGO;

	public float m_extendedY;
	public float m_originalY;

	public Vector3 m_originalColliderSize;
	public Vector3 m_extendedColliderSize;
	public Vector3 m_originalColliderCenter;
	public Vector3 m_extendedColliderCenter;

	protected ItemState m_itemState;

	public Action<ShopListBaseItem, ItemState> m_onClickItemWithState;

	protected override void Init()
	{
		base.Init();
		// The collapsed height is taken from the background at startup, overriding the inspector
		// value, before the first CLOSED call uses it.
		m_originalY = m_bg.dimensions.y;
		SetItemState(ItemState.CLOSED);
	}

	public override void OnClickedItem()
	{
		base.OnClickedItem();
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
		if (m_onClickItemWithState != null)
		{
			m_onClickItemWithState(this, m_itemState);
		}
	}

	public virtual void SetItemState(ItemState state)
	{
		m_itemState = state;
		Vector2 newDimension = m_bg.dimensions;
		BoxCollider collider = GetComponent<BoxCollider>();

		switch (m_itemState)
		{
			case ItemState.CLOSED:
				newDimension.y = m_originalY;
				// The collapsed state activates m_openGO and hides m_closedGO; the open state does
				// the reverse.
				m_closedGO.SetActive(false);
				m_openGO.SetActive(true);
				collider.size = m_originalColliderSize;
				collider.center = m_originalColliderCenter;
				break;
			case ItemState.OPEN:
				newDimension.y = m_extendedY;
				m_closedGO.SetActive(true);
				m_openGO.SetActive(false);
				collider.size = m_extendedColliderSize;
				collider.center = m_extendedColliderCenter;
				break;
		}
		m_bg.dimensions = newDimension;
	}
}
