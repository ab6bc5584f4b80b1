/*
 * Adds a priced instant-unlock button; clicking it closes the popup and runs the caller's
 * callback.
 */
using UnityEngine;


public class PopupInstantUnlock : PopupInstantUnlockBasic
{
    public tk2dUIItem m_buttonInstantUnlock;
    public tk2dTextMesh m_buttonInstantUnlockText;

    public System.Action m_onClickInstantUnlockButton;
    
    public void SetUnlockPrice(string price)
    {
        Util.Settk2dTextMesh(m_buttonInstantUnlockText, price);
    }

    public void OnClickInstantUnlock()
    {
        CloseThePop();
        if (m_onClickInstantUnlockButton != null)
        {
            m_onClickInstantUnlockButton();
            // Cleared after it runs, so one assignment fires at most once.
            m_onClickInstantUnlockButton = null;
        }
    }
}
