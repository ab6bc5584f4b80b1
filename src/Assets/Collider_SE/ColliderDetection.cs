/*
 * Forwards this object's trigger enter, trigger exit and collision enter events to messagee
 * through SendMessage under the same callback names. A missing handler is ignored, and nothing is
 * sent while messagee is null.
 */
using UnityEngine;

public class ColliderDetection : MonoBehaviour {

    public GameObject messagee;
	
	void OnTriggerEnter(Collider collider)
    {
        if (messagee)
        {
            messagee.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (messagee)
        {
            messagee.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (messagee)
        {
            messagee.SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
        }
    }
}
