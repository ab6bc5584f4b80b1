/*
 * Kills or damages fish creatures this object's trigger touches, then optionally removes itself.
 * On each non-item creature hit, the callback fires first. Dead() is called only when
 * m_damageCountOnApply is set, and its result decides whether the object is deactivated or
 * destroyed.
 */
using System;
using UnityEngine;

public class ApplyDamage : MonoBehaviour
{
    public Action<FishCreature> m_OnDestroyingWithCollideCreature;
    public bool m_destroyOnCollide;
    public bool m_destroyIsDeactivate;
    public bool m_damageCountOnApply = true;
    void OnTriggerEnter(Collider collider)
    {
        FishCollider fishCollideComponent = collider.gameObject.GetComponent<FishCollider>();
        if (fishCollideComponent != null)
        {
            if(fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.ITEM) {
                return;
            }
            if (m_OnDestroyingWithCollideCreature != null)
                m_OnDestroyingWithCollideCreature(fishCollideComponent.m_fishCreature);

            // Without damage counting, every hit counts as a kill, so an object set to destroy on
            // collide always goes away.
            bool isDie = true;

            if (m_damageCountOnApply)
                isDie = fishCollideComponent.m_fishCreature.Dead();

            if (m_destroyOnCollide && isDie)
            {
                if (m_destroyIsDeactivate)
                    gameObject.SetActive(false);
                else
                    Destroy(gameObject);
            }
        }
    }
}
