/*
 * Pause popup built on the settings popup. Opening pauses the game. Closing either returns to the
 * main menu or shows a ready countdown before play resumes. Resume and Restart record the choice
 * that TerminatePop acts on.
 */
using UnityEngine;
using System;

public class PopupPause : PopupSettings {

    private enum PopupPauseState {
        RESUME, HOME, NONE
    }

    private PopupPauseState m_pausedState = PopupPauseState.NONE;
    
    private GameObject m_readyCounter;
    public Action m_onCallback;

    /// <summary>
    /// Static, so all pause popups share it. Play resumes after the countdown only if no pause
    /// popup opened in the meantime.
    /// </summary>
    private static bool m_isShowing = true;

    protected override void OnShowActivePop()
    {
        base.OnShowActivePop();
        GameSystem.setPause(true);
        m_isShowing = true;
    }

    public void Resume() {
        m_pausedState = PopupPauseState.RESUME;
        CloseThePop();
    }

    private void Restart() {
        GameSystem.Instance.MenuState = MainMenuState.BOOST;
        m_pausedState = PopupPauseState.HOME;
        MonoSingleton<AudioManager>.Instance.StopAllLoopSound();
        CloseThePop();
    }

    protected override void TerminatePop()
    {
        base.TerminatePop();

        // NONE, as after a back press, takes neither branch and only runs m_onCallback.
        switch (m_pausedState)
        {
        case PopupPauseState.HOME:
            GameSystem.Instance.LoadScene(GlobalDefination.GameScene.MAIN_MENU, true);
            GameSystem.setTimeScaleResume();
            break;
        case PopupPauseState.RESUME:
            // The game stays paused until the countdown ends in OnCounterTimeUp.
            m_readyCounter = Instantiate(Singleton<PrefabManager>.Instance.m_readyCounter) as GameObject;
            m_readyCounter.GetComponent<ReadyCounter>().m_onTimeUpCallback += OnCounterTimeUp;
            Singleton<PlayerControlSystem>.Instance.m_mineIndicator.SetActive(true);
            break;
        }


        if(m_onCallback != null)
        {
            m_onCallback();
        }

        m_isShowing = false;
    }
    
    private void OnCounterTimeUp()
    {
        Destroy(m_readyCounter);
        Singleton<PlayerControlSystem>.Instance.m_mineIndicator.SetActive(false);
        if(!m_isShowing)
        {
            GameSystem.setResume(true);
        }  
    }
}
