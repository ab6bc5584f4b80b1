/*
 * OpenWith passes the stack a callback that sets the window's unlock method and a DIRECT pop
 * method, then calls OpenThePop, so the appear tween reads the method just set. LEFT_TO_CENTER
 * slides the window in from one screen width left of its place; any other method grows it from
 * zero scale. Both ease out with overshoot and ignore time scale, so they play while paused.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The unlock and mission windows: PopupBase's own appear and close, coming in the way their system asks
/// (UnlockSystem.UnlockPopupMethod).
/// </summary>
public class UnlockPopupBase : PopupBase
{
	[HideInInspector]
	public UnlockSystem.UnlockPopupMethod m_unlockMethod = UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER;

	public static PopupBase OpenWith(PopupStack _popStack, UnlockPopupBase _prefab, GlobalDefination.PopInsertType _insertType, UnlockSystem.UnlockPopupMethod _method)
	{
		return _popStack.Open(_prefab, _insertType, (PopupBase _pop) => {
			((UnlockPopupBase)_pop).m_unlockMethod = _method;
			_pop.m_popMethod = GlobalDefination.PopUpMethod.DIRECT;
			_pop.OpenThePop();
		});
	}

	public override void OpenThePop()
	{
		base.OpenThePop();

		TweenParms _appearParms;
		if (m_unlockMethod == UnlockSystem.UnlockPopupMethod.LEFT_TO_CENTER)
			_appearParms = new TweenParms().Prop("localPosition", Vector3.left * ScreenManager.Instance.Width, true);
		else
			_appearParms = new TweenParms().Prop("localScale", Vector3.zero);

		HOTween.From(m_popMain.transform, 0.3f, _appearParms.Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	// OK button (SendMessage)
	protected virtual void Done()
	{
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		CloseThePop();
	}
}
