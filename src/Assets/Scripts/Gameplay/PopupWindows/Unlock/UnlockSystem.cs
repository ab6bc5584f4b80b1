using UnityEngine;
using System;

/// <summary>
/// Opens the unlock windows (weapon, zone, zone collection complete, rank up, in-app purchase rewards) from the
/// prefabs the scene gives it, under the UI camera. Level-up unlocks are queued one after the other;
/// m_popUpFinishRunEvent tells when none is left.
/// </summary>
public class UnlockSystem : Singleton<UnlockSystem>
{
	public enum UnlockWindowType
	{
		UNLOCK_WEAPON,
		UNLOCK_ZONE,
		UNLOCK_ZONE_COMPLETE_COLLECTION,
		RANK_UP,
		UNLOCK_IAP_MONEY,
		UNLOCK_IAP_ENERGYCAP,
		UNLOCK_IAP_DOUBLECOIN,
	}

	// How a window comes in
	public enum UnlockPopupMethod
	{
		SCALE_TO_CENTER,
		LEFT_TO_CENTER,
	}

	// Prefabs, set in the scene
	public UnlockWeapon m_unlockWeapon;
	public UnlockZone m_unlockZone;
	public UnlockZoneComplete m_unlockZoneComplete;
	public UnlockRankUp m_unlockRankUp;
	public UnlockIAP m_unlockIAPMoney;
	public UnlockIAP m_unlockIAPEnergyCap;
	public UnlockIAP m_unlockIAPDoubleCoin;

	// Raised when the last window has gone and none waits
	public Action m_popUpFinishRunEvent;

	private PopupStack m_popStack;

	private PopupStack PopStack
	{
		get
		{
			if (m_popStack == null)
			{
				m_popStack = new PopupStack();
				m_popStack.m_onEmpty = onPopStackEmpty;
			}
			return m_popStack;
		}
	}

	public PopupBase OpenPop(UnlockWindowType _type,
		GlobalDefination.PopInsertType _insertType = GlobalDefination.PopInsertType.IMMEDIATE,
		UnlockPopupMethod _method = UnlockPopupMethod.SCALE_TO_CENTER)
	{
		return UnlockPopupBase.OpenWith(PopStack, GetPrefab(_type), _insertType, _method);
	}

	private UnlockPopupBase GetPrefab(UnlockWindowType _type)
	{
		switch (_type)
		{
			case UnlockWindowType.UNLOCK_WEAPON:                    return m_unlockWeapon;
			case UnlockWindowType.UNLOCK_ZONE:                      return m_unlockZone;
			case UnlockWindowType.UNLOCK_ZONE_COMPLETE_COLLECTION:  return m_unlockZoneComplete;
			case UnlockWindowType.RANK_UP:                          return m_unlockRankUp;
			case UnlockWindowType.UNLOCK_IAP_ENERGYCAP:             return m_unlockIAPEnergyCap;
			case UnlockWindowType.UNLOCK_IAP_DOUBLECOIN:            return m_unlockIAPDoubleCoin;
			default:                                                return m_unlockIAPMoney;
		}
	}

	public bool HasAnyPopAppear()
	{
		return PopStack.HasAnyPopAppear();
	}

	// A window shown or waiting
	public bool HasPopStack()
	{
		return PopStack.HasPopStack();
	}

	public void CloseFirstPopUp()
	{
		PopStack.CloseFirstPopUp();
	}

	public void TerminateAllPop()
	{
		PopStack.TerminateAllPop();
	}

	// Passed on by PopupSystem, where every window reports its end
	public void RemovePopFromList(PopupBase _pop)
	{
		PopStack.Remove(_pop);
	}

	public void CheckNextPop()
	{
		PopStack.CheckNextPop();
	}

	private void onPopStackEmpty()
	{
		if (m_popUpFinishRunEvent != null)
			m_popUpFinishRunEvent();
	}
}
