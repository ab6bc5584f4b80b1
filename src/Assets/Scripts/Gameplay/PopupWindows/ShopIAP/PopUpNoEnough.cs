/*
 * Offers premium consumables for purchase; when the popup is ready, each button is bound to the
 * item at the same index, and that item loads its shop data by its configured type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopUpNoEnough : PopupBase
{
    public ShopPremiumType[] m_consumableType;
    public ShopListPremiumConsumableItem[] m_consumableItems;
    public List<tk2dUIItem> m_consumableButtons;

    public override void ReadyThePop()
    {
        base.ReadyThePop();

        for (int i = 0; i < m_consumableButtons.Count; i++)
        {
            m_consumableButtons[i].OnClickUIItem += onButtonClicked;
            m_consumableItems[i].setData(MonoSingleton<ShopSystem>.Instance.getPremiumDataFromType(m_consumableType[i]));
            m_consumableItems[i].updateData();
        }
    }

    private void onButtonClicked(tk2dUIItem item)
    {
        // Buttons, items and types are matched by index, so both arrays need at least as many
        // entries as m_consumableButtons; CloseThePop is passed to the purchase process as its
        // callback.
        int _index = m_consumableButtons.IndexOf(item);
        MonoSingleton<ShopSystem>.Instance.startIAPProcess(ShopType.PREMIUM, m_consumableItems[_index].IAPIndentifier, CloseThePop);
    }
}
