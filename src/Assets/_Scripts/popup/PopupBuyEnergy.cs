/*
 * Popup offering three ways to restore energy: buying the energy cap as an in-app purchase,
 * spending gems on a full refill, or watching a rewarded AdColony video for extra lives.
 * ReadyThePop fills in the refill cost and binds the cap item before the popup shows. The gem and
 * video paths close the popup only when they succeed.
 */
using UnityEngine;

public class PopupBuyEnergy : PopupBase 
{
	public tk2dTextMesh 				m_buyEnergyText;
	public ShopListPremiumNonConsumableItem 	m_energyCapItem;

	public override void ReadyThePop ()
	{
		base.ReadyThePop ();
		SetBuyEnergyCost (GlobalDefination.GEM_AMOUNT_REFILL.ToString ("N0"));
		m_energyCapItem.setData (MonoSingleton<ShopSystem>.Instance.getPremiumDataFromType(ShopPremiumType.ENERGY_CAP));
		m_energyCapItem.updateData ();
	}

	void OnClickedBuyCap ()
	{
		// Clicks are ignored while the popup animates; onSuccessIAP refreshes the cap item display
		// and closes the popup.
		if (m_isAnimating == true)
			return;

		MonoSingleton<ShopSystem>.Instance.startIAPProcess (ShopType.PREMIUM, m_energyCapItem.IAPIndentifier, onSuccessIAP);
	}

	void onSuccessIAP ()
	{
		m_energyCapItem.updateData ();
		CloseThePop ();
	}

	void OnClickedBuyEnergy ()
	{
		if (m_isAnimating == true)
			return;

		// Lives are refilled only when the gem purchase returns true; otherwise the popup stays
		// open.
		if (GameSystem.BuyItemWithGameGem (GlobalDefination.GEM_AMOUNT_REFILL, true) == true) 
		{
			GameSystem.LifeBank.setLifeMax ();
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_REFILL_ENERGY);
			CloseThePop ();
		}
	}

	void OnClickedWatchVideo ()
	{
		if (AdColony.IsV4VCAvailable (GlobalDefination.ACLIFEZONEID)) 
		{
			// Music stops for the video. Removing the handler before adding it keeps a single
			// subscription when the button is tapped more than once.
			MonoSingleton<AudioManager>.Instance.StopBGM (true);
			AdColony.OnV4VCResult -= onV4VCResultBack;
			AdColony.OnV4VCResult += onV4VCResultBack;
			AdColony.ShowV4VC (false, GlobalDefination.ACLIFEZONEID);
		}
		else 
			PluginAgent.Instance.callDialogBox (string.Empty, StringTable.GetString (129), StringTable.GetString (130), null, false);
	}

	void onV4VCResultBack (bool success, string name, int amount) 
	{
		// Unsubscribing first means one result is handled per request, and music restarts whether
		// or not the reward was granted.
		AdColony.OnV4VCResult -= onV4VCResultBack;
		MonoSingleton<AudioManager>.Instance.PlayBGM (true);

		if (success == true) 
		{
			GameSystem.LifeBank.addVideoLife (GlobalDefination.FREE_LIFE_AMOUNT);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect (Audio.SFX_IAP_SUCCESS);
			CloseThePop ();
		}
	}

	void SetBuyEnergyCost (string cost)
	{
		Util.Settk2dTextMesh (m_buyEnergyText, cost);
	}
}
