/*
 * Shows the gem bank and opens the shop on its gem page.
 */
using UnityEngine;

public class GemToolkit : MonoBehaviour {

	public tk2dTextMesh m_text;
	
	void Start () {
		UpdateText();
	}
	
	public void UpdateText () {
		// N0 adds group separators and drops decimals, so 12345 shows as 12,345 in an English
		// culture.
		Util.Settk2dTextMesh(m_text, GameDataManager.GemEarnBank.ToString("N0"));
	}
	
	public void GoToShop () {
	    ToShop();
	}
	
	/// <summary>
	/// Static, so it can be called without an instance. The page is set before LoadScene is called.
	/// </summary>
	public static void ToShop()
    {
    		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_GOTO_SHOP_PREMIUM);
    		
		GameSystem.ShopSelectionPaging = GlobalDefination.ShopSelectionPage.GEM;
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SHOP, true);
		
	}

}
