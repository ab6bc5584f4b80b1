/*
 * One utility upgrade row. It reads the stored power level for its utility type, maps it to an
 * item level, and from that sets the price text, button, portrait and description. Item level -1
 * means locked, 0 to 4 index m_data.price, and 5 hides the action button. Locked rows open an
 * unlock popup. Other rows spend the price for the current level, then store the next power level
 * and redraw. setData must come before updateData, because every step reads m_data.
 */
using UnityEngine;

public class ShopListUtilityItem : ShopListInGameItem {
	
	protected ShopUtilityData m_data;
	
	public void setData(ShopUtilityData _data)
	{
		m_data = _data;
	}
	
	public override void updateData()
	{
		SetName(m_data.name);
		updateItemLevel();
		updateLevelIndicator();
		updateItemDesc();
		updateItemPortrait();
		updateStatus();
	}
	
	protected override void updateStatus()
	{
		// Levels 0 to 4 index m_data.price, so each utility needs at least five price entries.
		if(m_itemLevel == 5)
		{
			updatePriceText(2, new PriceStruct(), -1);
			m_actionButtonObj.SetActive(false);
		}
		else if(m_itemLevel == -1)
		{
			// A locked row passes the required player level instead of a price.
			updatePriceText(1, new PriceStruct(), m_data.level);
			m_actionButtonObj.SetActive(true);
			SetActionButtonText(StringTable.GetString(49));
		}
		else
		{
			updatePriceText(0, m_data.price[m_itemLevel], -1);
			m_actionButtonObj.SetActive(true);
			// Level 0 marks the first purchase. Flash light still uses the same label as an
			// upgrade, while the other types get their own first-purchase label and the new tag.
			if(m_itemLevel == 0)
			{
				if(m_data.type == GlobalDefination.ShopUtility.FLASH_LIGHT)
				{
					SetActionButtonText(StringTable.GetString(48));
				}
				else
				{
					SetActionButtonText(StringTable.GetString(114));
				}
				m_newTag.SetActive(true);
			}
			else
				SetActionButtonText(StringTable.GetString(48));
		}
	}
	
	protected override void updateItemLevel()
	{
		int playerLevel = GameDataManager.PlayerLevel;
		GlobalDefination.PowerLevel level = GlobalDefination.PowerLevel.LOCKED;
		
		switch(m_data.type)
		{
			case GlobalDefination.ShopUtility.ENGINE:
				level = GameDataManager.EngineLevel;
				break;
			case GlobalDefination.ShopUtility.BURST_TANK:
				level = GameDataManager.BurstTankLevel;
				break;
			case GlobalDefination.ShopUtility.FLASH_LIGHT:
				level = GameDataManager.FlashLightLevel;
				break;
		}
		
		m_itemLevel = getItemLevelFromPowerLevel(level);
		// A stored locked state becomes purchasable once the player meets the requirement. For
		// example, with a required level of 7, a player at level 8 gets item level 0.
		if(m_itemLevel == -1 && playerLevel >= m_data.level)
			m_itemLevel = 0;
	}
	
	protected override void updateItemPortrait()
	{
		// Clamping shows the first sprite while locked (-1) and the last sprite for levels past
		// the array. With 3 sprites, level 4 gives index 2.
		int index = Mathf.Clamp(m_itemLevel, 0, m_data.sprite_name.Length - 1);
		SetItemSprite(m_data.sprite_name[index]);
	}
	
	protected override void updateItemDesc()
	{
		// A description array shorter than five entries only logs a warning instead of throwing.
		int index = Mathf.Clamp(m_itemLevel, 0, 4);
		try {
			SetDescriptionText(m_data.description[index]);
		}
		catch(System.Exception e)
		{
			Debug.LogWarning("index: " + index + ", msg: " + e);
		}
	}
	
	public override void OnButtonActionClicked()
	{
		if(m_itemLevel == -1)
		{
            // An entry with an identifier gets the popup that shows a store price. An entry
            // without one gets the basic popup, which shows only the level needed.
            if (m_data.identifier != string.Empty)
            {
                var _popup = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.INSTANT_UNLOCK, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopupInstantUnlock;
                _popup.SetLevelRequiredToUnlock(m_data.level);
                _popup.SetUnlockItemName(m_data.name);
                _popup.SetUnlockPrice(MonoSingleton<ShopSystem>.Instance.getPriceForIAP(ShopType.WEAPON, m_data.identifier));
                _popup.m_onClickInstantUnlockButton += OnInstantUnlockClick;
            }
            else
            {
                var _popup = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.INSTANT_UNLOCK_BASIC, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopupInstantUnlockBasic;
                _popup.SetLevelRequiredToUnlock(m_data.level);
                _popup.SetUnlockItemName(m_data.name);
            }
        }
		else
		{
			// The level only advances when BuyItemWith returns true for this level's currency type
			// and amount.
			if(GameSystem.BuyItemWith(m_data.price[m_itemLevel].type, m_data.price[m_itemLevel].amount))
			{
				MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_UPGRADE_SUCCESS);
				onItemPurchasedSuccess();
			}
		}
	}

	void OnInstantUnlockClick()
	{

	}


	protected override void onItemPurchasedSuccess()
	{
		// The next level is worked out from the stored power level, not from m_itemLevel. It is
		// saved before the row redraws.
		GlobalDefination.PowerLevel level = getNextItemLevel(getItemPowerLevel());
		
		GameSystem.Instance.SetShopUtilityItem(m_data.type, level);
		m_itemLevel = getItemLevelFromPowerLevel(level);
		SetIsNew(false);
		updateData();
	}
	
	private GlobalDefination.PowerLevel getItemPowerLevel()
	{
		switch(m_data.type)
		{
			case GlobalDefination.ShopUtility.ENGINE:
				return GameDataManager.EngineLevel;
			case GlobalDefination.ShopUtility.BURST_TANK:
				return GameDataManager.BurstTankLevel;
			case GlobalDefination.ShopUtility.FLASH_LIGHT:
				return GameDataManager.FlashLightLevel;
		}
		// Types outside the three handled cases report NONE.
		return GlobalDefination.PowerLevel.NONE;
	}
}
