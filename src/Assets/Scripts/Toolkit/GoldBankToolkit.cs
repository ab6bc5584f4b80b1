/*
 * Shows the gold bank and opens the shop on its coin page.
 */
using UnityEngine;

public class GoldBankToolkit : MonoBehaviour {
	
	public tk2dTextMesh m_goldBankText;

	// Use this for initialization
	void Start () {
		UpdateGoldBank ();
	}
	
	public void UpdateGoldBank () {
	    m_goldBankText.text = GameDataManager.GoldEarnBank.ToString("N0");
		// After setting text directly, Commit applies it to the mesh.
		m_goldBankText.Commit();
	}
	
	public void GoToShop () {
		ToShop();
	}
	
	/// <summary>
	/// Static, so it can be called without an instance. COIN is stored as the shop page before the
	/// scene loads.
	/// </summary>
	public static void ToShop()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_GOTO_SHOP_PREMIUM);
		
		GameSystem.ShopSelectionPaging = GlobalDefination.ShopSelectionPage.COIN;
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SHOP, true);
		
	}
}
