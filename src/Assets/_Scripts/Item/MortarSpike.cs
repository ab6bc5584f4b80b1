/*
 * Moves a mortar shell along its local up axis while the game is not paused. When ApplyDamage
 * reports the shell was destroyed by hitting a creature, BoomAround handles the hit. Hitting a
 * fish calls Dead on every creature-layer FishCollider within m_area of the shell, while hitting
 * an obstacle calls Dead only on that obstacle.
 */
using UnityEngine;

public class MortarSpike : BulletNoOffsetScreen
{
    public float m_velocity;
    public Vector3 m_offset;

    private float m_area;

    void Start()
    {
        GetComponent<ApplyDamage>().m_OnDestroyingWithCollideCreature += BoomAround;
    }

    void Update()
    {
        if (GameSystem.IsPaused)
            return;

        transform.Translate(Vector3.up * m_velocity * Time.deltaTime);
    }

    public void InitExplodeArea(float area)
    {
        // The radius is divided by the camera scale unit. Until this is called, m_area is 0.
        m_area = area / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
    }

    private void BoomAround(FishCreature hitObject)
    {
        ObjectIdentity objIdentity = hitObject.m_identityObj.Identity;
        // Identities other than FISH and OBSTACLE cause no effect.
        if (objIdentity == ObjectIdentity.FISH)
        {
            // m_offset shifts the blast centre away from the shell's pivot.
            Vector3 position =  transform.position + m_offset;
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_MORTAR_EXPLODE);
            Singleton<EffectSystem>.Instance.CreateMortarExplosionEffect(position, m_area);
            Collider[] cols = Physics.OverlapSphere(position, m_area, (int)Singleton<LayerManager>.Instance.Creature | (int)Singleton<LayerManager>.Instance.ObstacleCreature);
            foreach (Collider col in cols)
            {
                if (col.GetComponent<FishCollider>() == null) continue;
                col.GetComponent<FishCollider>().m_fishCreature.Dead();
            }
        }
        else if (objIdentity == ObjectIdentity.OBSTACLE)
        {
            hitObject.GetComponent<ObstacleCreature>().Dead();
        }
    }
}
