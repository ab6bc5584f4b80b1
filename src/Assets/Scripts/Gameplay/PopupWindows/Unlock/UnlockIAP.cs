using UnityEngine;

/// <summary>
/// What a purchase or a free-gold reward gave: an amount of coins or gems, or the item bought (energy cap, double coin).
/// </summary>
public class UnlockIAP : UnlockPopupBase
{
	public tk2dTextMesh m_text;
	public tk2dBaseSprite m_moneyIcon;

	public void setMoney(GlobalDefination.MissionRewardType _type, int _amount)
	{
		if (m_moneyIcon != null)
			m_moneyIcon.SetSprite(GameSystem.getPriceIconNameFromType(_type));
		Util.Settk2dTextMesh(m_text, _amount.ToString("N0"));
	}

	public void setText(string _text)
	{
		Util.Settk2dTextMesh(m_text, _text);
	}
}
