/*
 * Base popup that opens, hides and closes a panel, either instantly or by sliding it with HOTween,
 * while fading an optional black backdrop. OpenThePop shows it and records m_popMain's resting
 * position on first use. HideThePop slides it away and deactivates it for reuse. CloseThePop
 * removes it from PopupSystem and ends in TerminatePop, which runs the close callback, lets
 * PopupSystem show the next popup and destroys the object. m_isAnimating is set while a transition
 * runs and cleared by OnAppearingDone or onHidePop.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class PopupBase : MonoBehaviour {

    public GameObject m_popBg;
    public tk2dBaseSprite m_popBlackBg;
    public GameObject m_popMain;

    public GlobalDefination.PopUpMethod m_popMethod = GlobalDefination.PopUpMethod.DIRECT;
    protected bool m_isAnimating = false;

    private bool m_initDefaultPos = false;
    private Vector3 m_defaultPos;
    private Action m_onHidepopCallback;
    public Action m_onCloseCallback;
    // Use this for initialization
    protected virtual void Start() {

    }

    public virtual void ReadyThePop()
    {
        m_isAnimating = false;
        gameObject.SetActive(false);
    }

    protected virtual void PlaySoundSfx()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_GEAR_ROTATE);
    }

    protected virtual void PlayCloseSoundSfx()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_GEAR_ROTATE);
    }

    public virtual void OpenThePop()
    {
        m_isAnimating = true;
        OnShowActivePop();
        PlaySoundSfx();
        
        // The first open records the resting position; later opens restore it, since hiding leaves
        // the panel moved away.
        if(m_initDefaultPos == false) {
            m_initDefaultPos =true;
            m_defaultPos = m_popMain.transform.localPosition;
        }else {
            m_popMain.transform.localPosition = m_defaultPos;
        }

        if (m_popMethod == GlobalDefination.PopUpMethod.DIRECT) {
            OnAppearingDone();
        }else if(m_popMethod == GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) { 
            // From tween: the panel starts one screen height plus half its scale above and eases
            // back to rest in 0.5 seconds, ignoring Time.timeScale.
            TweenParms ologoAppearTweenParms = new TweenParms().Prop("localPosition", Vector3.up * (ScreenManager.Instance.Height + gameObject.transform.localScale.y/2) ).Ease(EaseType.EaseOutBack)
                .OnComplete(OnAppearingDone)
                .UpdateType( UpdateType.TimeScaleIndependentUpdate);
            
            HOTween.From( m_popMain.transform, 0.5f, ologoAppearTweenParms );
        }
        
        if(m_popBlackBg != null) {
        // Fades the backdrop to 40% black over 0.5 seconds.
        TweenParms tpblackFade = new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0.4f) );
        HOTween.To( m_popBlackBg.GetComponent<tk2dBaseSprite>(), 0.5f, tpblackFade);
        }
    }

    public virtual void CloseThePop()
    {
        PopupSystem.Instance.RemovePopFromList(this);
        DestroyThePop();
    }

    public virtual void OnBackPressed() {
        CloseThePop();
    }

    public virtual void CloseThePopImmediately()
    {
        PopupSystem.Instance.RemovePopFromList(this);
        TerminatePop();
    }

    /// <summary>
    /// The closing tween slides the panel half a screen up before TerminatePop runs, while the
    /// backdrop fades to clear.
    /// </summary>
    public virtual void DestroyThePop()
    {
        m_isAnimating = true;
        PlayCloseSoundSfx();
		if(m_popMethod == GlobalDefination.PopUpMethod.DIRECT) {
            TerminatePop();
        }else if(m_popMethod == GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) {
            TweenParms logoFadeParms = new TweenParms().Prop("localPosition",  Vector3.up * ScreenManager.Instance.Height/2  ).Ease(EaseType.EaseInBack)
                .OnComplete(TerminatePop)
                .UpdateType( UpdateType.TimeScaleIndependentUpdate);
            HOTween.To( m_popMain.transform, 0.5f, logoFadeParms );
        }
		
        if(m_popBlackBg != null) {
        TweenParms tpblackFade = new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0f) );
        HOTween.To( m_popBlackBg.GetComponent<tk2dBaseSprite>(), 0.5f, tpblackFade);
        }
    }

    /// <summary>
    /// Keeps the object for reuse: it is deactivated and the optional callback invoked, not
    /// destroyed. The start position is only meaningful after OpenThePop has recorded it.
    /// </summary>
    public virtual void HideThePop(Action callbackOnHide = null) {
        m_onHidepopCallback = callbackOnHide;
        m_isAnimating = true;
        m_popMain.transform.localPosition = m_defaultPos;
        if(m_popMethod == GlobalDefination.PopUpMethod.DIRECT) {
            onHidePop();
        }else if(m_popMethod == GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) {
            TweenParms ologoAppearTweenParms = new TweenParms().Prop("localPosition", Vector3.up * ScreenManager.Instance.Height).Ease(EaseType.EaseOutBack)
                .OnComplete(onHidePop)
                .UpdateType( UpdateType.TimeScaleIndependentUpdate);
            
            HOTween.To( m_popMain.transform, 0.5f, ologoAppearTweenParms );
        }
    }

    protected virtual void TerminatePop()
    {
         callCloseCallback();
         PopupSystem.Instance.RemovePopFromList(this);
        PopupSystem.Instance.CheckNextPop();
        // Runs after the close callback and the queue step, so the object is removed last.
        DestroyImmediate(gameObject);
    }

    protected virtual void OnShowActivePop()
    {
        gameObject.SetActive(true);
    }

    protected virtual void onHidePop() {
        m_isAnimating = false;
        gameObject.SetActive(false);
        if(m_onHidepopCallback != null)
            m_onHidepopCallback();
    }

    protected virtual void OnAppearingDone() {
        m_isAnimating = false;
    }
    protected void callCloseCallback()
    {
         if(m_onCloseCallback != null)
            m_onCloseCallback ();
    }
}
