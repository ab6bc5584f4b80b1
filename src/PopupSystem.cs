using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Opens the scene's popup windows from their prefabs, under the UI camera, one on top of the other
/// (PopInsertType.IMMEDIATE) or each after the one before has closed (PopInsertType.QUEUE).
/// Every PopupBase reports its end here (RemovePopFromList, CheckNextPop), the unlock and mission windows too:
/// those reports are passed on to UnlockSystem and MissionPopupSystem.
/// </summary>
public class PopupSystem : Singleton<PopupSystem>
{
	public enum PopupWindowType
	{
		SETTINGS,
		PAUSED,
		REVIVE,
		INSTANT_UNLOCK,
		INSTANT_UNLOCK_BASIC,
		BUY_COIN,
		BUY_GEM,
		BUY_ENERGY,
	}

	// Prefabs, set in the scene
	public PopupSettings m_popupSettings;
	public PopupPause m_popupPause;
	public PopupRevive m_popupRevive;
	public PopupEndGame m_popupEndGame;
	public PopupInstantUnlock m_popupInstantUnlock;
	public PopupInstantUnlockBasic m_popupInstantUnlockBasic;
	public PopUpNoEnough m_popupBuyCoin;
	public PopUpNoEnough m_popupBuyGem;
	public PopupBuyEnergy m_popupBuyEnergy;

	private PopupStack m_popStack = new PopupStack();

	public PopupBase OpenPop(PopupWindowType _type, GlobalDefination.PopInsertType _insertType, GlobalDefination.PopUpMethod _method)
	{
		return OpenPop(GetPrefab(_type), _insertType, _method);
	}

	public PopupBase OpenPop(PopupBase _prefab, GlobalDefination.PopInsertType _insertType, GlobalDefination.PopUpMethod _method)
	{
		return m_popStack.Open(_prefab, _insertType, (PopupBase _pop) => {
			_pop.m_popMethod = _method;
			_pop.OpenThePop();
		});
	}

	private PopupBase GetPrefab(PopupWindowType _type)
	{
		switch (_type)
		{
			case PopupWindowType.SETTINGS:              return m_popupSettings;
			case PopupWindowType.PAUSED:                return m_popupPause;
			case PopupWindowType.REVIVE:                return m_popupRevive;
			case PopupWindowType.INSTANT_UNLOCK:        return m_popupInstantUnlock;
			case PopupWindowType.INSTANT_UNLOCK_BASIC:  return m_popupInstantUnlockBasic;
			case PopupWindowType.BUY_COIN:              return m_popupBuyCoin;
			case PopupWindowType.BUY_GEM:               return m_popupBuyGem;
			default:                                    return m_popupBuyEnergy;
		}
	}

	public bool HasAnyPopAppear()
	{
		return m_popStack.HasAnyPopAppear();
	}

	public void CloseFirstPopUp()
	{
		m_popStack.CloseFirstPopUp();
	}

	public void TerminateAllPop()
	{
		m_popStack.TerminateAllPop();
	}

	public void RemovePopFromList(PopupBase _pop)
	{
		m_popStack.Remove(_pop);

		UnlockSystem _unlockSystem = Singleton<UnlockSystem>.Instance;
		if (_unlockSystem != null)
			_unlockSystem.RemovePopFromList(_pop);

		MissionPopupSystem _missionSystem = MissionPopupSystem.Instance;
		if (_missionSystem != null)
			_missionSystem.RemovePopFromList(_pop);
	}

	public void CheckNextPop()
	{
		m_popStack.CheckNextPop();

		// The unlock system's finish event also waits for this system's windows: PopupRevive opens the get-gem window
		// here and waits on UnlockSystem.m_popUpFinishRunEvent to restart its countdown.
		UnlockSystem _unlockSystem = Singleton<UnlockSystem>.Instance;
		if (_unlockSystem != null)
			_unlockSystem.CheckNextPop();

		MissionPopupSystem _missionSystem = MissionPopupSystem.Instance;
		if (_missionSystem != null)
			_missionSystem.CheckNextPop();
	}
}

/// <summary>
/// The windows one popup system shows and the ones waiting their turn.
/// PopupSystem, UnlockSystem and MissionPopupSystem each keep one.
/// </summary>
public class PopupStack
{
	private List<PopupBase> m_appearPops = new List<PopupBase>();
	private List<PopupBase> m_queuePops = new List<PopupBase>();
	private Dictionary<PopupBase, Action<PopupBase>> m_showActions = new Dictionary<PopupBase, Action<PopupBase>>();

	// Raised when a window has gone and none is shown or waiting
	public Action m_onEmpty;

	// Makes the window from its prefab under the UI camera and readies it; shows it now, or once the ones before have closed.
	public PopupBase Open(PopupBase _prefab, GlobalDefination.PopInsertType _insertType, Action<PopupBase> _show)
	{
		PopupBase _pop = UnityEngine.Object.Instantiate(_prefab) as PopupBase;

		GameObject _uiCamera = GameObject.FindGameObjectWithTag(LayerManager.tk2dUICameraTag);
		if (_uiCamera != null)
		{
			_pop.transform.parent = _uiCamera.transform;
			_pop.transform.localPosition = _prefab.transform.localPosition;
		}

		_pop.ReadyThePop();

		if (_insertType == GlobalDefination.PopInsertType.QUEUE && HasPopStack())
		{
			m_queuePops.Add(_pop);
			m_showActions[_pop] = _show;
		}
		else
		{
			m_appearPops.Add(_pop);
			_show(_pop);
		}
		return _pop;
	}

	public bool HasAnyPopAppear()
	{
		return m_appearPops.Count > 0;
	}

	public bool HasPopStack()
	{
		return m_appearPops.Count > 0 || m_queuePops.Count > 0;
	}

	public void Remove(PopupBase _pop)
	{
		m_appearPops.Remove(_pop);
	}

	public void CheckNextPop()
	{
		if (m_appearPops.Count > 0)
			return;

		if (m_queuePops.Count > 0)
		{
			PopupBase _next = m_queuePops[0];
			m_queuePops.RemoveAt(0);
			Action<PopupBase> _show = m_showActions[_next];
			m_showActions.Remove(_next);

			m_appearPops.Add(_next);
			_show(_next);
		}
		else if (m_onEmpty != null)
		{
			m_onEmpty();
		}
	}

	// The back key: the window in front goes
	public void CloseFirstPopUp()
	{
		if (m_appearPops.Count > 0)
			m_appearPops[m_appearPops.Count - 1].OnBackPressed();
	}

	public void TerminateAllPop()
	{
		foreach (PopupBase _pop in m_queuePops)
			UnityEngine.Object.Destroy(_pop.gameObject);
		m_queuePops.Clear();
		m_showActions.Clear();

		foreach (PopupBase _pop in m_appearPops.ToArray())
			_pop.CloseThePopImmediately();
		m_appearPops.Clear();
	}
}
