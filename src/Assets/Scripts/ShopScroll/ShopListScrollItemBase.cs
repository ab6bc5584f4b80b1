/*
 * Base behaviour for a scrollable shop tab. It sizes the scroll area to the camera's screen
 * height, keeps the instantiated rows in m_shopItem and stacks them vertically by each row's
 * collider height. Subclasses fill m_shopItem in Init, which runs from Start after Awake has sized
 * the area. m_prevClickIndex holds the single expanded row, or -1 when none is open. Opening a row
 * closes the previous one, and OnShow collapses any open row and scrolls back to the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopListScrollItemBase : MonoBehaviour {

	protected List<ShopListBaseItem> m_shopItem;

	public tk2dCamera m_uiCamera;
	public GameObject m_topUIBg;
	public ShopListBaseItem m_item;
	public GameObject m_itemParent;
	public tk2dUIScrollableArea m_scrollableArea;


	protected int m_prevClickIndex;

	void Awake()
	{
		m_prevClickIndex = -1;
		// Visible length is the screen height plus the top background's local y, so a negative y
		// shortens it. For example, a height of 640 and a y of -100 give 540.
		m_scrollableArea.VisibleAreaLength = Mathf.Abs(m_uiCamera.ScreenExtents.height) + m_topUIBg.transform.localPosition.y;
		m_scrollableArea.scrollBar.scrollBarLength = m_scrollableArea.VisibleAreaLength + m_scrollableArea.scrollBar.thumbLength / 2;
	}

	void Start () {
		Init();
	}
	
	protected virtual void Init()
	{
		m_shopItem = new List<ShopListBaseItem>();
	}

	public virtual void OnShow()
	{
		if(m_prevClickIndex != -1)
		{
			(m_shopItem[m_prevClickIndex] as ShopListItemExtend).SetItemState(ItemState.CLOSED);
			m_prevClickIndex = -1;
			updateContent();
		}
		SetScrollPosition(0f);
	}

	public void SetScrollPosition(float position)
	{
		m_scrollableArea.SetScrollPercentWithoutEvent(position);
	}

	protected void updateContent()
	{
		// Starts at 1 so the first row keeps its authored position. Each later row sits directly
		// under the one before it: a previous row at y 0 with collider height 120 puts this row at
		// y -120. Resizing a row's collider when it expands is what pushes the rows below it down.
		for(int i = 1; i < m_shopItem.Count; ++ i)
		{
			float _height =  m_shopItem[i-1].transform.localPosition.y - m_shopItem[i-1].GetComponent<BoxCollider>().size.y;
			m_shopItem[i].transform.localPosition = new Vector3(m_shopItem[i].transform.localPosition.x, _height, m_shopItem[i].transform.localPosition.z);
		}

		UpdateContentLength();
	}

	protected virtual void UpdateContentLength(float offset = 0f)
	{
		m_scrollableArea.ContentLength = m_scrollableArea.MeasureContentLength() + offset;			
	}

	protected virtual void OnClickShopListItemWithState(ShopListBaseItem item, ItemState state)
	{
		if(state == ItemState.CLOSED)
			m_prevClickIndex = -1;
		else if(state == ItemState.OPEN)
		{
            if (m_prevClickIndex != -1)
            {
                (m_shopItem[m_prevClickIndex] as ShopListItemExtend).SetItemState(ItemState.CLOSED);
            }
            // IndexOf gives -1 for a row not in the list, which leaves no row marked as open.
            m_prevClickIndex = m_shopItem.IndexOf(item);
		}
		updateContent();

		// When the last row opens, scroll to the end so that its expanded part comes into view.
		if(state == ItemState.OPEN && m_prevClickIndex == m_shopItem.Count - 1)
		{
			SetScrollPosition(1f);
		}
	}

}
