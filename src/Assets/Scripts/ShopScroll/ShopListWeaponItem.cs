/*
 * One weapon upgrade row. It follows the same level, price and button rules as the utility row,
 * but reads the weapon's level through CheckMineSpriteUnlock and saves it with SetMineSpriteLevel.
 * A locked weapon with an identifier can be unlocked by an in-app purchase: the popup's button
 * starts the purchase, and IAPSuccess re-reads the stored level and redraws. A successful upgrade
 * also makes this weapon the current PowerType. Reaching LEVEL_5 sends an analytics event and,
 * when every weapon is maxed, adds the upgrade achievement.
 */
using UnityEngine;

public class ShopListWeaponItem : ShopListInGameItem {
	
	protected ShopWeaponData m_data;
	
	public void setData(ShopWeaponData _data)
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
		if(m_itemLevel == 5)
		{
			updatePriceText(2, new PriceStruct(), -1);
			m_actionButtonObj.SetActive(false);
		}
		else if(m_itemLevel == -1)
		{
			updatePriceText(1, new PriceStruct(), m_data.level);
			m_actionButtonObj.SetActive(true);
			SetActionButtonText(StringTable.GetString(49));
		}
		else
		{
			updatePriceText(0, m_data.price[m_itemLevel], -1);
			m_actionButtonObj.SetActive(true);
			if(m_itemLevel == 0)
			{
				SetActionButtonText(StringTable.GetString(114));
				m_newTag.SetActive(true);
			}
			else
				SetActionButtonText(StringTable.GetString(48));
		}
	}
	
	protected override void updateItemLevel()
	{
		int playerLevel = GameDataManager.PlayerLevel;
		
		m_itemLevel = getItemLevelFromPowerLevel(GameSystem.Instance.CheckMineSpriteUnlock(m_data.type));

		// As with utilities, a locked weapon becomes purchasable (level 0) once the player's level
		// reaches m_data.level.
		if(m_itemLevel == -1 && playerLevel >= m_data.level)
			m_itemLevel = 0;
	}
	
	protected override void updateItemPortrait()
	{
		string mineName = GameSystem.Instance.GetMineSpriteNameByPowerType(m_data.type);
		// Locked weapons show the "_mono" variant of their sprite.
		if(m_itemLevel < 0)
			mineName += "_mono";
		
		SetItemSprite(mineName);
	}

	protected override void updateItemDesc()
	{
		// Clamped to 0 to 4 so that the locked level -1 shows the first description; a short array
		// only logs a warning.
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
			if(GameSystem.BuyItemWith(m_data.price[m_itemLevel].type, m_data.price[m_itemLevel].amount))
			{
				MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_UPGRADE_SUCCESS);
				onItemPurchasedSuccess();
			}
		}
	}

	void OnInstantUnlockClick()
	{
		// IAPSuccess is passed as the completion callback. It does not set a level itself; it
		// reads back whatever the purchase stored.
		MonoSingleton<ShopSystem>.Instance.startIAPProcess(ShopType.WEAPON, m_data.identifier, IAPSuccess);
	}

	void IAPSuccess()
	{
		var level = GameSystem.Instance.CheckMineSpriteUnlock(m_data.type);
		m_itemLevel = getItemLevelFromPowerLevel(level);
		SetIsNew(false);
		updateData();
	}
	
	protected override void onItemPurchasedSuccess()
	{
		GlobalDefination.PowerLevel level = getNextItemLevel(GameSystem.Instance.CheckMineSpriteUnlock(m_data.type));
		
		// The new level is saved before updateData redraws, because updateItemLevel reads it back
		// from GameSystem.
		GameSystem.Instance.SetMineSpriteLevel(m_data.type, level);
		m_itemLevel = getItemLevelFromPowerLevel(level);
		SetIsNew(false);
		updateData();
		
		// An upgraded weapon also becomes the currently selected power type.
		GameSystem.Instance.PowerType = m_data.type;

		if(level == GlobalDefination.PowerLevel.LEVEL_5)
		{
			GAAgent.Instance.sendEvent("UpgradeMax", m_data.name, "GameCount", GameDataManager.getTotalPlayCount());
			// Checked each time a weapon reaches LEVEL_5, so the achievement is added once the
			// last weapon is maxed.
			if(MonoSingleton<ShopSystem>.Instance.isAllWeaponMax())
			{
				AchievementSystem.Instance.AddAchievement(AchievementType.WEAPON_UPGRADE, 1, 1);
			}
		}
	}
}
