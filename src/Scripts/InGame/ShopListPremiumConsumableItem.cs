/*
 * Premium row for a consumable purchase: shows the name, sprite, in-game price and store price,
 * and starts the store purchase on tap with no completion callback.
 */
using UnityEngine;

public class ShopListPremiumConsumableItem : ShopListPremiumItemBase
{
	public GameObject m_tagObj;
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
        // The tag is only switched on here; an empty description leaves it as the prefab set it.
        if (!string.IsNullOrEmpty(m_data.description))
        {
            m_tagObj.SetActive(true);
            SetDescriptionText(m_data.description);
        }
		m_priceIcon.SetSprite(GameSystem.getPriceIconNameFromType(m_data.value.type));
		m_priceText.color = GameSystem.getPriceTextColorFromType(m_data.value.type);
		Util.Settk2dTextMesh(m_priceText, m_data.value.amount.ToString("N0"));
		updateIAPPrice();
	}

	public override void OnButtonActionClicked()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		MonoSingleton<ShopSystem>.Instance.startIAPProcess(ShopType.PREMIUM, m_data.identifier, null);
	}
}
