/*
 * Forwards this object's trigger enter, stay and exit events and its collision enter event to
 * messagee through SendMessage. It names each target method by appending the event to
 * messageeFuncName: with "Fish", a trigger enter calls FishTriggerEnter. A missing handler is
 * ignored.
 */
using UnityEngine;

public class ColliderDetectionAdv : MonoBehaviour {

    public GameObject messagee;
    public string messageeFuncName;
	
	void OnTriggerEnter(Collider collider)
    {
        if (messagee)
        {
            messagee.SendMessage(messageeFuncName + "TriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (messagee)
        {
            messagee.SendMessage(messageeFuncName + "CollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (messagee)
        {
            messagee.SendMessage(messageeFuncName + "TriggerExit", collider, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// OnTriggerStay fires on every physics step while contact lasts, so a message goes out on each
    /// step.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (messagee)
        {
            messagee.SendMessage(messageeFuncName + "TriggerStay", collider, SendMessageOptions.DontRequireReceiver);
        }
    }
}
