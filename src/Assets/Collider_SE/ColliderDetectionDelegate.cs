/*
 * Passes this object's trigger enter and exit events to whatever Action delegates a script has
 * assigned; an unassigned delegate makes that event do nothing.
 */
using UnityEngine;
using System;

public class ColliderDetectionDelegate : MonoBehaviour {

    public Action<Collider> m_onTriggerEnter;
    public Action<Collider> m_onTriggerExit;
	
	void OnTriggerEnter(Collider collider)
    {
        if (m_onTriggerEnter != null)
        {
            m_onTriggerEnter(collider);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (m_onTriggerExit != null)
        {
            m_onTriggerExit(collider);
        }
    }
}
