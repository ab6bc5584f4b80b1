/*
 * Premium row for a one-time purchase that masks itself and disables its action button once owned,
 * and re-checks ownership after a successful purchase.
 */
using UnityEngine;

public class ShopListPremiumNonConsumableItem : ShopListPremiumItemBase 
{
	public GameObject m_purchasedMask;

	public override void updateData()
	{
		SetName(m_data.name);
		updateItemPortrait();
		updateItemDesc();
		updateStatus();
	}

	protected override void updateItemDesc()
	{
		SetDescriptionText(m_data.description);
	}

	protected override void updateItemPortrait()
	{
		SetItemSprite(m_data.sprite_name);
	}

	protected override void updateStatus()
	{
		bool _marked = false;
		// Owned means double coin is active or the life cap is reached; other types are never
		// marked.
		switch (m_data.type)
		{
			case ShopPremiumType.DOUBLE_COIN:
				_marked = GameDataManager.PremiumDoubleCoin == GlobalDefination.PremiumRewardDoubleCoin.DOUBLE;
				break;
			case ShopPremiumType.ENERGY_CAP:
				_marked = GameDataManager.PlayerGameLife.MaxNumberOfLife >= GlobalDefination.LIFE_MAX_CAP;
				break;
		}

		if (_marked)
		{
			m_purchasedMask.SetActive(true);
			// Disabling the button collider stops further purchase taps.
			m_actionButtonObj.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{ 
			m_purchasedMask.SetActive(false);
			m_actionButtonObj.GetComponent<BoxCollider>().enabled = true;
		}
		updateIAPPrice();
	}

	public override void OnButtonActionClicked()
	{
		MonoSingleton<ShopSystem>.Instance.startIAPProcess(ShopType.PREMIUM, m_data.identifier, onItemPurchasedSuccess);
	}

	protected override void onItemPurchasedSuccess()
	{
		updateStatus();
	}
}
