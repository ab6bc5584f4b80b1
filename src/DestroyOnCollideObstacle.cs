/*
 * Calls Dead() on any obstacle creature its trigger touches and destroys its own object. Other
 * creatures and colliders are ignored.
 */
using UnityEngine;

public class DestroyOnCollideObstacle : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        FishCollider fishCollideComponent = collider.gameObject.GetComponent<FishCollider>();
        if (fishCollideComponent != null)
        {
            if (fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.OBSTACLE)
            {

                fishCollideComponent.m_fishCreature.Dead();
                Destroy(gameObject);
                
            }
        }
    }
}
