using UnityEngine;

/// <summary>
/// The Credit scene, reached from the settings popup: back goes to the map.
/// </summary>
public class CreditManager : MonoSingleton<CreditManager>
{
	public void Home()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		GameSystem.Instance.MenuState = MainMenuState.MAP;
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.MAIN_MENU, true);
	}
}
