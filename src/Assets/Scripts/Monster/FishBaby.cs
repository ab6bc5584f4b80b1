/*
 * A small fish that swims left at constant speed along its own tilted axis. The tilt is rolled
 * once from m_rangeAngle in Start. The fish returns itself to the pool when it drifts more than
 * gapToRemove past either level boundary. Both a direct hit (Dead) and an electric death
 * (startEletricDie) spawn the death effect, release the object to the pool and credit m_point to
 * the combo.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class FishBaby : FishCreature
{
    public RangeFloatClass m_rangeAngle;
    private float gapToRemove = 5;

    protected override void Start()
    {
        base.Start();

        Vector3 eLocal = transform.localEulerAngles;
        eLocal.z = m_rangeAngle.getValue;
        transform.localEulerAngles = eLocal;
    }

    protected override void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        // Example: with BoundaryRight at 20, the fish is released once its x reaches 25.
        if (m_myTransform.position.x - gapToRemove >= Singleton<LevelControlManager>.Instance.BoundaryRight || m_myTransform.position.x + gapToRemove <= Singleton<LevelControlManager>.Instance.BoundaryLeft)
            Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);

        // Translate works in local space by default, so the leftward step follows the tilt applied
        // in Start.
        Vector3 moveTo = Vector3.zero;
        moveTo.x = -1;
        moveTo *= Time.fixedDeltaTime;
        m_myTransform.Translate(moveTo * m_speed);
        
    }
    override public bool Dead()
    {
        // False means the fish was already dead or off screen, so no effect, sound or score is
        // produced.
        if (!OnDead(MainSpriteCollider()))
            return false;
        m_mainCollider.enabled = false;

        Singleton<EffectSystem>.Instance.CreateFishDie(this.gameObject.transform.position, IsGoldFishContainCoin, m_size);
        
        if (m_dieSFX != Audio.SFX_NONE)
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_dieSFX);
        Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);

        Singleton<LevelControlManager>.Instance.Combo.AddCombo(m_point);
        return true;
    }

    /// <summary>
    /// The combo is credited at once, while the death effect, sound and pool release follow 0.3
    /// seconds later. This path does not go through OnDead.
    /// </summary>
    override protected IEnumerator startEletricDie()
    {
        Singleton<LevelControlManager>.Instance.Combo.AddCombo(m_point);
        Singleton<EffectSystem>.Instance.CreateFishEletricEffect(this.gameObject.transform.position, getGoldFishEffectBySize());
        yield return new WaitForSeconds(0.3f);
        Singleton<EffectSystem>.Instance.CreateFishDie(this.gameObject.transform.position, IsGoldFishContainCoin, m_size);
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_dieSFX);
        Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);

    }
}
