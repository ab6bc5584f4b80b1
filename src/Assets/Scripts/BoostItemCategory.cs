/*
 * Treats two BoostItems as a single-choice pair and reports each change through m_onSelectedItem
 * as (layer, selected, locked). Init must run first: it clears both, hooks their clicks and tags
 * them SELECTED_1 and SELECTED_2, the layers every later call relies on. SetItemSelected replays a
 * click with _isReal false, so no sound plays and an already-selected item is not cleared locally.
 */
using UnityEngine;
using System;

public class BoostItemCategory : MonoBehaviour {
	public GameObject m_item1;
	public GameObject m_item2;
	public Action<GlobalDefination.BoostCategory, bool,bool> m_onSelectedItem;
	
	public void Init(){
		this.GetBoostItemCmp(m_item1).SetSelected(false);
		this.GetBoostItemCmp(m_item2).SetSelected(false);	
		
		// Each call adds another click handler to the item, so repeated Init calls fire
		// OnClickUIItem more than once per click.
		this.GetBoostItemCmp(m_item1).SetClickUIItemDelegate(item => OnClickUIItem(item));
		this.GetBoostItemCmp(m_item2).SetClickUIItemDelegate(item => OnClickUIItem(item));
		
		this.GetBoostItemCmp(m_item1).m_layer = GlobalDefination.BoostCategory.SELECTED_1;
		this.GetBoostItemCmp(m_item2).m_layer = GlobalDefination.BoostCategory.SELECTED_2;
	}
	
	/// <summary>
	/// The slot is marked locked first so the unlock animation plays from the locked state; any
	/// category other than the two slots does nothing.
	/// </summary>
	public void SetItemUnlockFirstTime(GlobalDefination.BoostCategory cat, float _delay = 0f){
		BoostItem _b = null;
		switch (cat){
			case GlobalDefination.BoostCategory.SELECTED_1:
				_b = this.GetBoostItemCmp(m_item1);
				break;
			case GlobalDefination.BoostCategory.SELECTED_2:
				_b = this.GetBoostItemCmp(m_item2);
				break;
		}
		if(_b != null){
			_b.SetIsLocked(true);
			_b.SetUnlockFirstTime(_delay);
		}
	}
	
	public void SetItemSelected(GlobalDefination.BoostCategory m_select)
	{
		switch(m_select)
		{
			case GlobalDefination.BoostCategory.NONE:
				this.GetBoostItemCmp(m_item1).SetSelected(false);
				this.GetBoostItemCmp(m_item2).SetSelected(false);
				break;
			case GlobalDefination.BoostCategory.SELECTED_1:
				this.OnClickUIItem(m_item1.GetComponent<tk2dUIItem>(), false);
				break;
			case GlobalDefination.BoostCategory.SELECTED_2:
				this.OnClickUIItem(m_item2.GetComponent<tk2dUIItem>(), false);
				break;
		}
	}
	
	public void SetItemCost(int cost1 , int cost2)
	{
		this.GetBoostItemCmp(m_item1).SetCost(cost1);
		this.GetBoostItemCmp(m_item2).SetCost(cost2);
	}
	
	public void SetItemLocked(GlobalDefination.BoostCategory args)
	{
		// Both slots are reset to unlocked and clickable, then args sets the lock level:
		// SELECTED_1 locks both, SELECTED_2 locks only the second, NONE leaves both open.
		this.GetBoostItemCmp(m_item1).SetIsLocked(false);
		this.GetBoostItemCmp(m_item2).SetIsLocked(false);
		m_item1.collider.enabled = true;
		m_item2.collider.enabled = true;

		if(args == GlobalDefination.BoostCategory.SELECTED_1)
		{
			this.GetBoostItemCmp(m_item1).SetIsLocked(true);	
			this.GetBoostItemCmp(m_item2).SetIsLocked(true);
		}
		else if(args == GlobalDefination.BoostCategory.SELECTED_2)
		{
			this.GetBoostItemCmp(m_item1).SetIsLocked(false);
			this.GetBoostItemCmp(m_item2).SetIsLocked(true);
		}
		else if(args == GlobalDefination.BoostCategory.NONE)
		{	
			this.GetBoostItemCmp(m_item1).SetIsLocked(false);
			this.GetBoostItemCmp(m_item2).SetIsLocked(false);
		}
	}
	
	private void OnClickUIItem (tk2dUIItem item, bool _isReal = true)
	{
		BoostItem m_item1CmpItem = this.GetBoostItemCmp(m_item1);
		BoostItem m_item2CmpItem = this.GetBoostItemCmp(m_item2);
		// The tapped object's own BoostItem decides which branch runs below.
		BoostItem cmp = this.GetBoostItemCmp(item.gameObject);
		
		if(_isReal){
			if(cmp.IsLocked()){
				AudioManager.Instance.PlaySoundEffect(Audio.UI_BOOST_LOCKSELECT);
			}else if(cmp.IsSelected()){
				AudioManager.Instance.PlaySoundEffect(Audio.UI_BOOST_UNSELECT);
			}else{
				AudioManager.Instance.PlaySoundEffect(Audio.UI_BOOST_SELECT);
			}
		}

		
		// A locked or already-selected item reports (layer, not selected, locked): deselecting a
		// selected item reports false, while tapping a locked one reports true with locked true.
		// Only real taps then clear the selection.
		if(cmp.IsSelected() || cmp.IsLocked())
		{
			m_onSelectedItem (cmp.m_layer,!cmp.IsSelected(),cmp.IsLocked());
			if(_isReal){
				cmp.SetSelected(false);
			}
		}
		else if(cmp == m_item1CmpItem )
		{
			m_item1CmpItem.SetSelected(true);
			m_item2CmpItem.SetSelected(false);
			m_onSelectedItem (cmp.m_layer, true, cmp.IsLocked());
		}
		else if(cmp == m_item2CmpItem )
		{
			m_item2CmpItem.SetSelected(true);
			m_item1CmpItem.SetSelected(false);
			m_onSelectedItem(cmp.m_layer, true, cmp.IsLocked());
		}
	}
	
	private BoostItem GetBoostItemCmp(GameObject go)
	{
		return go.GetComponent<BoostItem>();
	}
}
