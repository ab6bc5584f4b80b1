/*
 * Base component for a pooled creature. It tracks whether the creature is dead or on screen, and
 * exposes m_onDead and m_init so other components can react to a kill or to reuse from the pool.
 * OnDead accepts a kill only once and only while the creature is visible; OnInit re-arms it.
 * Visibility comes from Unity's renderer messages OnBecameVisible and OnBecameInvisible.
 */
using System;

using UnityEngine;

public class Creature : MonoBehaviour
{
    public int m_poolingId { get; set; }
    public GameObject m_myInstanceRef { get; set; }
    public GameObjectIdentity m_identityObj { get; protected set; }
    
    public tk2dBaseSprite m_mainUnqiueSprite;
    public Audio m_dieSFX;

    protected GameObject m_goldfishCoinIndicatorEffect;

    protected bool m_isGoldFishContainCoin;
    protected bool m_isCreatureDie = false;
    protected bool m_isVisible;


    public Collider m_mainCollider;
    public Action<Collider> m_onDead;
    public Action m_init;

    public virtual Collider MainSpriteCollider()
    {
        return m_mainCollider;
    }
    public bool isCreatureDie
    {
        get { return m_isCreatureDie; }
    }
    public bool isCreatureVisible
    {
        get { return m_isVisible; }
    }
    public bool IsGoldFishContainCoin
    {
        get
        {
            return m_isGoldFishContainCoin;
        }
        set
        {
            m_isGoldFishContainCoin = value;
            // The indicator effect is optional; it is toggled only when assigned.
            if (m_goldfishCoinIndicatorEffect != null)
            {
                m_goldfishCoinIndicatorEffect.SetActive(m_isGoldFishContainCoin);
            }
        }
    }
    /// <summary>
    /// Returns true only for the first accepted kill. Callers such as FishBaby.Dead use false to
    /// skip all death handling.
    /// </summary>
    public virtual bool OnDead(Collider collider)
    {
        if (m_isCreatureDie)
            return false;
        // A creature that is off every camera cannot be killed.
        if (m_isVisible == false)
            return false;
        // The flag is set before m_onDead runs, so a nested OnDead call from a listener returns
        // false.
        m_isCreatureDie = true;
        if (m_onDead != null) m_onDead(collider);
        return true;
    }
    public virtual void OnInit()
    {
        m_isCreatureDie = false;
        // Re-enables the collider that a subclass's death handling turns off, so a pooled creature
        // can be hit again.
        m_mainCollider.enabled = true;
        if (m_init != null) m_init();
    }

    private void OnBecameVisible()
    {
        m_isVisible = true;
    }

    private void OnBecameInvisible()
    {
        m_isVisible = false;
    }
}
