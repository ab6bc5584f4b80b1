/*
 * Fills an unlock popup with the required level as a sprite number and a description made by
 * inserting the item name into localized string 52.
 */
using UnityEngine;


public class PopupInstantUnlockBasic : PopupBase
{
    public ComboSpriteNumber m_levelNumber;
    public tk2dTextMesh m_description;
    
    public void SetLevelRequiredToUnlock(int level)
    {
        m_levelNumber.PlayNumber(level, false);
    }

    public void SetUnlockItemName(string _name)
    {
        string _desc = string.Format(StringTable.GetString(52), _name);
        Util.Settk2dTextMesh(m_description, _desc);
    }
}
