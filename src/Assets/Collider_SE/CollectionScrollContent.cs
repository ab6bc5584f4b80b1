/*
 * Scrolls every listed scrollable area back to its start by setting its normalized Value to 0;
 * CollectionManager calls this when tabs change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionScrollContent : MonoBehaviour {

    public List<tk2dUIScrollableArea> m_scrollContentList;

    public void ResetScrollPosition()
    {
        foreach (tk2dUIScrollableArea item in m_scrollContentList)
        {
            item.Value = 0;
        }
    }
}
