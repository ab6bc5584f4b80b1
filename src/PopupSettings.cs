/*
 * Settings popup whose music and sound toggles mirror the AudioManager flags. It also has handlers
 * for restore purchases, leaderboard, achievements, more games, credits and done. Each handler
 * plays a click sound, and Credit and Done also close the popup.
 */
using UnityEngine;

public class PopupSettings : PopupBase {

    public tk2dToggleButton m_buttonMusicToggle;
    public tk2dToggleButton m_buttonSoundToggle;

    public tk2dTextMesh m_textMusicToggle;
    public tk2dTextMesh m_textSoundToggle;

    /// <summary>
    /// Syncs both toggles with the stored audio state when the popup starts, without calling the
    /// empty base Start.
    /// </summary>
    protected override void Start()
    {
        updateSoundStatus();
        updateMusicStatus();
    }

    protected void updateMusicStatus()
    {

        // Sets the button state and its ON/OFF label from m_bgmOnOff.
        if (MonoSingleton<AudioManager>.Instance.m_bgmOnOff)
        {
            m_buttonMusicToggle.ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
            Util.Settk2dTextMesh(m_textMusicToggle,"ON");
        }
        else
        {
            m_buttonMusicToggle.ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
            Util.Settk2dTextMesh(m_textMusicToggle,"OFF");
        }
    }

    protected void updateSoundStatus()
    {

        // Same as the music update, driven by m_sfxOnOff.
        if (MonoSingleton<AudioManager>.Instance.m_sfxOnOff)
        {
            m_buttonSoundToggle.ChangeButtonStateTo(tk2dToggleButton.ButtonState.ON);
            Util.Settk2dTextMesh(m_textSoundToggle,"ON");
        }
        else
        {
            m_buttonSoundToggle.ChangeButtonStateTo(tk2dToggleButton.ButtonState.OFF);
            Util.Settk2dTextMesh(m_textSoundToggle,"OFF");
        }
    }

	protected void onToggleMusic()
	{
        // Flips the setting before refreshing, so the button and label show the new state.
        MonoSingleton<AudioManager>.Instance.ToggleBGM();
        updateMusicStatus();
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
	}

	protected void onToggleSound()
	{
        MonoSingleton<AudioManager>.Instance.ToggleSFX();
        updateSoundStatus();
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
	}
	
    private void RestorePurchase()
    {
        // Starts the shop restore process and leaves the popup open.
        MonoSingleton<ShopSystem>.Instance.startRestoreProcess();
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
    }

    private void Leaderboard()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        GameAgent.Instance.showDefaultLeaderBoardUI();
    }

    private void Achievement()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        GameAgent.Instance.showAchievementUI();
    }

    private void MoreGames()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        CBAgent.Instance.showMoreGames();
    }

    private void Credit()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        // Loads the credit scene, then closes this popup with its normal close animation.
        GameSystem.Instance.LoadScene(GlobalDefination.GameScene.CREDIT, true);
        CloseThePop();
    }
    
    private void Done()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
        CloseThePop();
    }
	
}
