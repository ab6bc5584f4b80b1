/*
 * Holds a row's premium shop data and writes the store price for its identifier into the action
 * button.
 */
using UnityEngine;

public class ShopListPremiumItemBase : ShopListBaseItem 
{
	protected ShopPremiumData m_data;

	public void setData(ShopPremiumData _data)
	{
		m_data = _data;
	}

	public string IAPIndentifier
	{
		get { return m_data.identifier; }
	}

	public void updateIAPPrice()
	{
		if (m_data.identifier != string.Empty)
		{
			SetActionButtonText(MonoSingleton<ShopSystem>.Instance.getPriceForIAP(ShopType.PREMIUM, m_data.identifier));
		}
	}
}
