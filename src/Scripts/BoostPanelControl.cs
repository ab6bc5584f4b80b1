/*
 * Drives the boost shop panel, which has four BoostItemCategory widgets for shield, blaster, speed
 * burst and tiny mine. Each widget maps to a GameSystem level property: ShieldLevel,
 * MineUltimateLevel, BoostType and TinyMineLevel. Start initialises the widgets, routes their
 * selection events to the four handlers, applies lock state and both layer prices, then mirrors
 * the saved levels into them. Each handler writes the chosen layer back to GameSystem, fills the
 * description texts and calls CalculateBoostCost, which totals, colours and stores the cost. When
 * MainMenuControl signals that the boost view has loaded, queued first-time unlocks play as a
 * staggered animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostPanelControl : MonoBehaviour {
	public BoostItemCategory m_shieldBoostCategory;
	public BoostItemCategory m_blasterCategory;
	/// <summary>
	/// m_item3Category pairs with BoostType.SPEED_BURST and GameSystem.BoostType, and
	/// m_item4Category pairs with TINY_MINE and GameSystem.TinyMineLevel.
	/// </summary>
	public BoostItemCategory m_item3Category;
	public BoostItemCategory m_item4Category;
	public tk2dTextMesh m_itemDescTitle;
	public tk2dTextMesh m_itemDescSubtitle;
	public tk2dTextMesh m_totalCostText;
	
	public BadgeManager m_shopBadge;
	
	/// <summary>
	/// Set true only when a non-empty unlock queue starts animating, and cleared at the end of that
	/// coroutine's final wait; Start also sets it false.
	/// </summary>
	public bool m_isPlayingUnlockEffect { get; private set; }
	/// <summary>
	/// Subscribing in Awake registers the handler before this object's Start runs; it needs the
	/// MainMenuControl singleton Instance to be reachable at this point.
	/// </summary>
	private void Awake() {
		MonoSingleton<MainMenuControl>.Instance.m_onBoostCompleteLoaded += onCheckingBoostUnlock;
	}
	
	// Use this for initialization
	void Start () {
		// The widgets are initialised before any handler is attached or any lock state and cost is
		// applied to them.
		m_shieldBoostCategory.Init();
		m_blasterCategory.Init();
		m_item3Category.Init();
		m_item4Category.Init();
		
		// All four widgets report (category, isSelected, isLocked), and each is routed to its own
		// handler.
		m_shieldBoostCategory.m_onSelectedItem+=OnShieldBoostSelecting;
		m_blasterCategory.m_onSelectedItem+=OnBlasterSelecting;
		m_item3Category.m_onSelectedItem+=OnItem3Selecting;
		m_item4Category.m_onSelectedItem+=OnItem4Selecting;
		
		// Lock state comes from a separate GameSystem query per boost type.
		m_shieldBoostCategory.SetItemLocked(GameSystem.Instance.GetShieldLockedCategory());
		m_item3Category.SetItemLocked(GameSystem.Instance.GetBoosterLockedCategory());
		m_blasterCategory.SetItemLocked(GameSystem.Instance.GetBlasterLockedCategory());
		m_item4Category.SetItemLocked(GameSystem.Instance.GetTinyMineLockedCategory());
		
		// Each widget receives its LAYER_1 and LAYER_2 prices for display; CalculateBoostCost uses
		// the same lookup with the current level.
		m_shieldBoostCategory.SetItemCost(
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SHIELD,GlobalDefination.BoostLayer.LAYER_1),
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SHIELD,GlobalDefination.BoostLayer.LAYER_2));
		
		m_blasterCategory.SetItemCost(
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.BLASTER,GlobalDefination.BoostLayer.LAYER_1),
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.BLASTER,GlobalDefination.BoostLayer.LAYER_2));
		
		m_item3Category.SetItemCost(
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SPEED_BURST,GlobalDefination.BoostLayer.LAYER_1),
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SPEED_BURST,GlobalDefination.BoostLayer.LAYER_2));
		
		m_item4Category.SetItemCost(
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.TINY_MINE,GlobalDefination.BoostLayer.LAYER_1),
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.TINY_MINE,GlobalDefination.BoostLayer.LAYER_2));
		
		
		// The panel opens showing the stored selection and its total cost.
		UpdateBoost();
		
		m_isPlayingUnlockEffect = false;
	}
	
	/// <summary>
	/// Resets the description area to the default title and subtitle, then reads GameSystem's
	/// unlock queue; the flag and coroutine start only when the queue holds at least one entry.
	/// </summary>
	private void onCheckingBoostUnlock() {
		m_itemDescTitle.text=StringTable.GetString(112);
		m_itemDescTitle.Commit();
		m_itemDescSubtitle.text=StringTable.GetString(113);
		m_itemDescSubtitle.Commit();
		
		KeyValuePair<GlobalDefination.BoostType,GlobalDefination.BoostCategory>[] _unlocks = GameSystem.Instance.getUnlockQueues();
		if(_unlocks.Length>0) {
			m_isPlayingUnlockEffect = true;
			StartCoroutine(showUnlockingEffects(_unlocks));
		}
	}
	
	/// <summary>
	/// Waits 0.3 s, then gives every queued unlock to its widget with a staggered value of
	/// i*0.3+0.4 s, so three unlocks get 0.4, 0.7 and 1.0. The flag clears after a further
	/// Length*0.3+1 s, which is 1.9 s for three, or about 2.2 s after the coroutine starts.
	/// </summary>
	private IEnumerator showUnlockingEffects(KeyValuePair<GlobalDefination.BoostType,GlobalDefination.BoostCategory>[] _unlocks) {
		float _interval = 0.3f;
		float _startWait = 0.4f;
		
		yield return new WaitForSeconds(_interval);
		
		for(int i=0;i<_unlocks.Length;i++) {
			// A boost type other than these four is skipped.
			switch(_unlocks[i].Key) {
			case GlobalDefination.BoostType.BLASTER:
				m_blasterCategory.SetItemUnlockFirstTime(_unlocks[i].Value,(((float)i)*_interval+_startWait));
				break;
			case GlobalDefination.BoostType.SHIELD:
				m_shieldBoostCategory.SetItemUnlockFirstTime(_unlocks[i].Value,(((float)i)*_interval+_startWait));
				break;
			case GlobalDefination.BoostType.SPEED_BURST:
				m_item3Category.SetItemUnlockFirstTime(_unlocks[i].Value,(((float)i)*_interval+_startWait));
				break;
			case GlobalDefination.BoostType.TINY_MINE:
				m_item4Category.SetItemUnlockFirstTime(_unlocks[i].Value,(((float)i)*_interval+_startWait));
				break;
			}
		}
		
		yield return new WaitForSeconds(((float)_unlocks.Length)*_interval+1f);
		m_isPlayingUnlockEffect = false;
	}
	
	/// <summary>
	/// Pushes GameSystem's four stored levels into the widgets. A level other than LAYER_1 or
	/// LAYER_2, such as NONE, leaves that widget's selection untouched. Ends by recomputing the
	/// total.
	/// </summary>
	public void UpdateBoost() {
		switch(GameSystem.Instance.ShieldLevel) {
		case GlobalDefination.BoostLayer.LAYER_1:
			m_shieldBoostCategory.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_1);
			break;
		case GlobalDefination.BoostLayer.LAYER_2:
			m_shieldBoostCategory.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_2);
			break;
		}
		
		// GameSystem.BoostType holds the speed burst layer shown on m_item3Category.
		switch(GameSystem.Instance.BoostType) {
		case GlobalDefination.BoostLayer.LAYER_1:
			m_item3Category.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_1);
			break;
		case GlobalDefination.BoostLayer.LAYER_2:
			m_item3Category.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_2);
			break;
		}
		
		// MineUltimateLevel drives the blaster widget.
		switch(GameSystem.Instance.MineUltimateLevel) {
		case GlobalDefination.BoostLayer.LAYER_1:
			m_blasterCategory.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_1);
			break;
		case GlobalDefination.BoostLayer.LAYER_2:
			m_blasterCategory.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_2);
			break;
		}
		
		switch(GameSystem.Instance.TinyMineLevel) {
		case GlobalDefination.BoostLayer.LAYER_1:
			m_item4Category.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_1);
			break;
		case GlobalDefination.BoostLayer.LAYER_2:
			m_item4Category.SetItemSelected(GlobalDefination.BoostCategory.SELECTED_2);
			break;
		}
		
		CalculateBoostCost();
	}
	
	/// <summary>
	/// Handles a tap on a shield item. An unlocked layer is written to ShieldLevel and its
	/// description is shown, while a locked layer changes no level and shows a formatted unlock
	/// message instead. NONE just clears the level. The cost is recomputed on every path.
	/// </summary>
	private void OnShieldBoostSelecting(GlobalDefination.BoostCategory type,bool isSelected,bool isLocked){
		switch(type){
		case GlobalDefination.BoostCategory.NONE:
			GameSystem.Instance.ShieldLevel=GlobalDefination.BoostLayer.NONE;
			break;
		case GlobalDefination.BoostCategory.SELECTED_1:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(72),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.SHIELD,GlobalDefination.BoostCategory.SELECTED_2));
			} else {
				GameSystem.Instance.ShieldLevel=GlobalDefination.BoostLayer.LAYER_1;
				m_itemDescSubtitle.text=StringTable.GetString(18);
			}
			m_itemDescTitle.text=StringTable.GetString(17);
			break;
		case GlobalDefination.BoostCategory.SELECTED_2:
			if(isLocked) {
				m_itemDescSubtitle.text=StringTable.GetString(73);
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(72),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.SHIELD,GlobalDefination.BoostCategory.SELECTED_1));
			} else {
				GameSystem.Instance.ShieldLevel=GlobalDefination.BoostLayer.LAYER_2;
				m_itemDescSubtitle.text=StringTable.GetString(19);
			}
			m_itemDescTitle.text=StringTable.GetString(43);
			break;
		}
		
		// Runs after the switch, so a deselect always overrides the level and the texts set above
		// with NONE and the default strings.
		if(!isSelected) {
			GameSystem.Instance.ShieldLevel=GlobalDefination.BoostLayer.NONE;
			m_shieldBoostCategory.SetItemSelected(GlobalDefination.BoostCategory.NONE);
			m_itemDescTitle.text=StringTable.GetString(112);
			m_itemDescTitle.Commit();
			m_itemDescSubtitle.text=StringTable.GetString(113);
			m_itemDescSubtitle.Commit();
		}
		
		// Commit pushes the new text into the tk2d meshes and is reached on every path, including
		// the locked ones.
		m_itemDescTitle.Commit();
		m_itemDescSubtitle.Commit();
		
		CalculateBoostCost();
	}
	/// <summary>
	/// Same pattern for speed burst, stored in GameSystem.BoostType. The unlocked subtitle embeds
	/// getBoostValue for the layer, formatted with N0, which gives thousands grouping and no
	/// decimals.
	/// </summary>
	private void OnItem3Selecting(GlobalDefination.BoostCategory type,bool isSelected,bool isLocked){
		switch(type){
		case GlobalDefination.BoostCategory.NONE:
			GameSystem.Instance.BoostType=GlobalDefination.BoostLayer.NONE;
			break;
		case GlobalDefination.BoostCategory.SELECTED_1:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(74),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.SPEED_BURST,GlobalDefination.BoostCategory.SELECTED_2));
			} else {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(21),GameSystem.Instance.getBoostValue(GlobalDefination.BoostLayer.LAYER_1).ToString("N0"));
				GameSystem.Instance.BoostType=GlobalDefination.BoostLayer.LAYER_1;
			}
			m_itemDescTitle.text=StringTable.GetString(20);
			break;
		case GlobalDefination.BoostCategory.SELECTED_2:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(74),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.SPEED_BURST,GlobalDefination.BoostCategory.SELECTED_1));
			} else {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(21),GameSystem.Instance.getBoostValue(GlobalDefination.BoostLayer.LAYER_2).ToString("N0"));
				GameSystem.Instance.BoostType=GlobalDefination.BoostLayer.LAYER_2;
			}
			m_itemDescTitle.text=StringTable.GetString(44);
			break;
		}
		
		if(!isSelected) {
			GameSystem.Instance.BoostType=GlobalDefination.BoostLayer.NONE;
			m_item3Category.SetItemSelected(GlobalDefination.BoostCategory.NONE);
			m_itemDescTitle.text=StringTable.GetString(112);
			m_itemDescTitle.Commit();
			m_itemDescSubtitle.text=StringTable.GetString(113);
			m_itemDescSubtitle.Commit();
		}
		
		m_itemDescTitle.Commit();
		m_itemDescSubtitle.Commit();
		
		CalculateBoostCost();
	}
	/// <summary>
	/// Blaster handler, storing the chosen layer in MineUltimateLevel.
	/// </summary>
	private void OnBlasterSelecting(GlobalDefination.BoostCategory type,bool isSelected,bool isLocked){
		
		switch(type){
		case GlobalDefination.BoostCategory.NONE:
			GameSystem.Instance.MineUltimateLevel=GlobalDefination.BoostLayer.NONE;
			break;
		case GlobalDefination.BoostCategory.SELECTED_1:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(73),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.BLASTER,GlobalDefination.BoostCategory.SELECTED_2));
			} else {
				GameSystem.Instance.MineUltimateLevel=GlobalDefination.BoostLayer.LAYER_1;
				m_itemDescSubtitle.text=StringTable.GetString(24);
			}
			m_itemDescTitle.text=StringTable.GetString(23);
			break;
		case GlobalDefination.BoostCategory.SELECTED_2:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(73),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.BLASTER,GlobalDefination.BoostCategory.SELECTED_1));
			} else {
				GameSystem.Instance.MineUltimateLevel=GlobalDefination.BoostLayer.LAYER_2;
				m_itemDescSubtitle.text=StringTable.GetString(25);
			}
			m_itemDescTitle.text=StringTable.GetString(45);
			break;
		}
		
		if(!isSelected) {
			GameSystem.Instance.MineUltimateLevel=GlobalDefination.BoostLayer.NONE;
			m_blasterCategory.SetItemSelected(GlobalDefination.BoostCategory.NONE);
			m_itemDescTitle.text=StringTable.GetString(112);
			m_itemDescTitle.Commit();
			m_itemDescSubtitle.text=StringTable.GetString(113);
			m_itemDescSubtitle.Commit();
		}
		
		m_itemDescTitle.Commit();
		m_itemDescSubtitle.Commit();
		
		CalculateBoostCost();
	}
	
	/// <summary>
	/// Tiny mine handler, storing the chosen layer in TinyMineLevel.
	/// </summary>
	private void OnItem4Selecting(GlobalDefination.BoostCategory type,bool isSelected,bool isLocked){
		switch(type){
		case GlobalDefination.BoostCategory.NONE:
			GameSystem.Instance.TinyMineLevel=GlobalDefination.BoostLayer.NONE;
			break;
		case GlobalDefination.BoostCategory.SELECTED_1:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(75),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.TINY_MINE,GlobalDefination.BoostCategory.SELECTED_2));
			} else {
				GameSystem.Instance.TinyMineLevel=GlobalDefination.BoostLayer.LAYER_1;
				m_itemDescSubtitle.text=StringTable.GetString(40);
			}
			m_itemDescTitle.text=StringTable.GetString(39);
			break;
		case GlobalDefination.BoostCategory.SELECTED_2:
			if(isLocked) {
				m_itemDescSubtitle.text=string.Format(StringTable.GetString(75),GameSystem.Instance.GetBoostUnlockLevel(GlobalDefination.BoostType.TINY_MINE,GlobalDefination.BoostCategory.SELECTED_1));
			} else {
				GameSystem.Instance.TinyMineLevel=GlobalDefination.BoostLayer.LAYER_2;
				m_itemDescSubtitle.text=StringTable.GetString(41);
			}
			m_itemDescTitle.text=StringTable.GetString(46);
			break;
		}
		
		if(!isSelected) {
			GameSystem.Instance.TinyMineLevel=GlobalDefination.BoostLayer.NONE;
			m_item4Category.SetItemSelected(GlobalDefination.BoostCategory.NONE);
			m_itemDescTitle.text=StringTable.GetString(112);
			m_itemDescTitle.Commit();
			m_itemDescSubtitle.text=StringTable.GetString(113);
			m_itemDescSubtitle.Commit();
		}
		
		m_itemDescTitle.Commit();
		m_itemDescSubtitle.Commit();
		
		CalculateBoostCost();
	}
	
	/// <summary>
	/// Adds each boost type's cost at its current GameSystem level. For example, shield at LAYER_1
	/// costing 100 plus tiny mine at LAYER_2 costing 250 gives 350, if the other two lookups return
	/// 0. The text shows the total with N0 grouping and takes its colour from ColorSetting
	/// according to GameDataManager.isEnoughGold.
	/// </summary>
	public void CalculateBoostCost() {
		int _totalCost = 0;
		
		_totalCost+=
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SHIELD,
				GameSystem.Instance.ShieldLevel);
		
		_totalCost+=
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.SPEED_BURST,
				GameSystem.Instance.BoostType);
		
		_totalCost+=
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.BLASTER,
				GameSystem.Instance.MineUltimateLevel);
		
		_totalCost+=
			GameSystem.Instance.GetBoostCostByBoostTypeLayer(GlobalDefination.BoostType.TINY_MINE,
				GameSystem.Instance.TinyMineLevel);
		
		m_totalCostText.text = _totalCost.ToString("N0");
		if(GameDataManager.isEnoughGold(_totalCost)) {
			m_totalCostText.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.ENOUGH_COIN);
		} else {
			m_totalCostText.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.NOT_ENOUGH_COIN);
		}
		m_totalCostText.Commit();
		
		// Stored before updateStatus runs, so the badge refresh happens with the new total already
		// in GameSystem.
		GameSystem.Instance.BoostItemCost = _totalCost;
		
		m_shopBadge.updateStatus();
	}
}
