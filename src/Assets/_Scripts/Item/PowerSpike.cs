/*
 * Spike power. Each activation instantiates the spike prefab for the current power level, parents
 * it under this object at the player's position, and plays the spike sound. Float mode adds a
 * RepeatCoroutine that spawns spikes repeatedly, and finish mode destroys it. Each dive-mode
 * change with burst set spawns one spike turned 180 degrees. Spawned spikes are not destroyed
 * here, and m_powerSpike refers only to the latest one.
 */
using UnityEngine;

public class PowerSpike : PowerBase
{
    public GameObject m_spikeLvl1;
    public GameObject m_spikeLvl2;
    public GameObject m_spikeLvl3;
    public GameObject m_spikeLvl4;
    public GameObject m_spikeLvl5;

    private RepeatCoroutine m_repeat;

    protected override void Start()
    {
        base.Start();
    }

    private void Init(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        // Levels outside LEVEL_1 to LEVEL_5 leave this null, so nothing spawns and no sound plays.
        m_powerSpike = null;
        
        switch (GetPowerLevel)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                m_powerSpike = (GameObject)Instantiate(m_spikeLvl1);
                break;
            case GlobalDefination.PowerLevel.LEVEL_2:
                m_powerSpike = (GameObject)Instantiate(m_spikeLvl2);
                break;
            case GlobalDefination.PowerLevel.LEVEL_3:
                m_powerSpike = (GameObject)Instantiate(m_spikeLvl3);
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                m_powerSpike = (GameObject)Instantiate(m_spikeLvl4);
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                m_powerSpike = (GameObject)Instantiate(m_spikeLvl5);
                break;
        }
        
        if(m_powerSpike != null)
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_SPIKE);
            m_powerSpike.transform.parent = transform;
            m_powerSpike.transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position;

            // The spike is first placed at the player, then its local z is flattened to 0 in this
            // object's space.
            Vector3 localPos = m_powerSpike.transform.localPosition;
            localPos.z = 0f;
            m_powerSpike.transform.localPosition = localPos;

            if (mode == GlobalDefination.PlayerPlayMode.DIVE)
            {
                Vector3 localEuler = m_powerSpike.transform.localEulerAngles;
                // Dive-mode spikes are turned 180 degrees about z compared with float-mode ones.
                // For example, a rotation of 0 becomes 180.
                localEuler.z += 180f;
                m_powerSpike.transform.localEulerAngles = localEuler;
            }
        }
    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        base.OnChangedMode(mode, burstMode);

        m_mode = mode;
        m_burstMode = burstMode;

        if (mode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            // The null check prevents stacking timers on repeated FLOAT changes. After the Destroy
            // on FINISH, Unity reports the component as null, so a new timer can be built.
            if (m_repeat == null)
            {
                m_repeat = gameObject.AddComponent(typeof(RepeatCoroutine)) as RepeatCoroutine;
                m_repeat.Init(GetShootSpeedByPowerLevel(GetPowerLevel), 1);
                m_repeat.m_onCallback += ActivateFloatModePower;
            }
        }
        else if (mode == GlobalDefination.PlayerPlayMode.FINISH)
        {
            if (m_repeat != null)
            {
                Destroy(m_repeat);
            }
        }
        else if (mode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            if (burstMode)
            {
                Init(mode, burstMode);
            }
        }
    }

    private float GetShootSpeedByPowerLevel(GlobalDefination.PowerLevel level)
    {
        // Uses the same scale as the dart power, 1 down to 0.6 at 0.1 per level. An unmatched
        // level yields 0.
        float rate = 0;

        switch (level)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                rate = 1f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_2:
                rate = 0.9f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_3:
                rate = 0.8f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                rate = 0.7f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                rate = 0.6f;
                break;
        }

        return rate;
    }

    private void ActivateFloatModePower()
    {
        // Float-mode spawns pass the stored burst flag, which Init does not use.
        Init(GlobalDefination.PlayerPlayMode.FLOAT, m_burstMode);
    }
}
