/*
 * Holds the card objects of one grid row and lets callers hide a card or reach its
 * CollectionListItem by position; an index outside m_totalCard throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionListRowItem : MonoBehaviour
{
    public List<GameObject> m_totalCard;

    public void SetCardActiveAt(int index, bool active)
    {
        m_totalCard[index].SetActive(active);
    }

    public CollectionListItem GetCardAt(int index)
    {
        return m_totalCard[index].GetComponent<CollectionListItem>();
    }
}
