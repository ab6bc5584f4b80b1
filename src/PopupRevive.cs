/*
 * Revive offer shown over a paused game with a draining time bar. Input opens in OnAppearingDone.
 * Paying gems sets m_revive and closes the popup; a timeout or cancel closes it without that.
 * TerminatePop then either starts a ready countdown that resumes play and runs the success
 * callback, or runs the cancel callback and resumes at once.
 */
using UnityEngine;
using System;

public class PopupRevive : PopupBase {

    private Action    m_successCallback;
    private Action    m_cancelCallback;
    private bool      m_revive;
    
    private float     m_waitSeconds = 5f;
    private bool      m_acceptCancelInput = false;
    private float     m_timeClipValue = 0f;
    public tk2dClippedSprite  m_timeClipBar;

    public tk2dTextMesh m_reviveValueText;

	private GameObject m_readyCounter;

    private int m_reviveValue = 0;

    public tk2dUIItem   m_reviveButton;

    public GameObject m_lastChanceObj;
    
    public PopupRevive(){

    }

    private void ReviveNow()
    {
        // Clearing the flag first makes a press act only once. Without enough gems, a gem shop
        // popup opens over this one, and this popup waits on m_popUpFinishRunEvent to re-enable
        // input through OnAppearingDone.
        if (m_acceptCancelInput) {
            m_acceptCancelInput = false;
            if(GameDataManager.isEnoughGem(m_reviveValue)) {
                GameSystem.BuyItemWithGameGem(m_reviveValue, false);
                m_revive = true;
                CloseThePop();
            }else {
                PopUpNoEnough popGetGem = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.BUY_GEM, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopUpNoEnough;
                popGetGem.m_consumableType[0] = ShopPremiumType.GEM_PACK_1;
                Singleton<UnlockSystem>.Instance.m_popUpFinishRunEvent += this.OnAppearingDone;
                MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_REVIVE);
            }
        }
    }

    private void CancelRevive()
    {
        if (m_acceptCancelInput) {
            m_acceptCancelInput = false;
            m_revive = false;
            m_reviveButton.collider.enabled = false;
            CloseThePop();
        }
    }

    protected override void TerminatePop()
    {
        base.TerminatePop();
        
        MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_REVIVE);
        if (m_revive) {
            m_readyCounter = Instantiate(Singleton<PrefabManager>.Instance.m_readyCounter) as GameObject;
            m_readyCounter.GetComponent<ReadyCounter>().m_onTimeUpCallback += OnCounterTimeUp;
            Singleton<PlayerControlSystem>.Instance.m_mineIndicator.SetActive(true);
        } else {
            if(m_cancelCallback != null) {
                m_cancelCallback();
            }
            GameSystem.setResume(true);
        }
    }

    protected override void OnAppearingDone()
    {
        base.OnAppearingDone();

        // While unlock popups are still showing, input stays off. A later call from the event
        // unsubscribes, refills the bar and opens input.
        if(Singleton<UnlockSystem>.Instance.HasAnyPopAppear() == false) {
            Singleton<UnlockSystem>.Instance.m_popUpFinishRunEvent -= this.OnAppearingDone;
	        m_timeClipValue = 1;
	        m_acceptCancelInput = true;
	        MonoSingleton<AudioManager>.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_REVIVE);
        }
    }

    protected override void onHidePop()
    {
        base.onHidePop();

        // Refills the bar and blocks input, since Update only drains and times out while input is
        // accepted.
        m_timeClipValue = 1;
        m_timeClipBar.ClipRect = new Rect(0f, 0f, m_timeClipValue, 1f);
        m_acceptCancelInput = false;
    }

    protected override void OnShowActivePop()
    {
        base.OnShowActivePop();
        m_revive = false;
        GameSystem.setPause(true);
    }

    public void SetCallback(Action success, Action cancel)
    {
        m_successCallback = success;
        m_cancelCallback = cancel;
    }

    /// <summary>
    /// Stores the gem cost that ReviveNow checks and shows it as text.
    /// </summary>
    public void SetReviveValue(int gem)
    {
        m_reviveValue = gem;
        Util.Settk2dTextMesh(m_reviveValueText, gem.ToString());
    }

    public void SetLastTime(bool _isLastTime) {
        m_lastChanceObj.SetActive(_isLastTime);
    }

    /// <summary>
    /// Drains 0.005 of the bar per frame, so a full bar empties after about 200 frames whatever the
    /// frame rate. It then cancels unless revive was chosen.
    /// </summary>
    private void Update()
    {
        if (m_acceptCancelInput) {
	        if (m_timeClipValue > 0) {
	            m_timeClipValue -= m_waitSeconds *0.001f;
	            m_timeClipBar.ClipRect = new Rect(0f, 0f, m_timeClipValue, 1f);
	        }else {
				if(m_revive == false) {
				    CancelRevive ();
			    }
	        }
        }
    }
    
    /// <summary>
    /// Runs when the countdown ends: resumes the game, hides the mine indicator and reports
    /// success.
    /// </summary>
    private void OnCounterTimeUp()
    {
        Destroy(m_readyCounter);
        GameSystem.setResume(true);
        Singleton<PlayerControlSystem>.Instance.m_mineIndicator.SetActive(false);
        if(m_successCallback != null) {
            m_successCallback();
        }
    }
}
