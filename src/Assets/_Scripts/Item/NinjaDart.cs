/*
 * Ninja dart power. In Start it sets the spawner's darts per volley from the power level, then
 * reacts to the player mode changes delivered through PowerBase. Float mode adds a RepeatCoroutine
 * whose callback fires a volley, and finish mode destroys it. Each dive-mode change with burst set
 * fires one volley.
 */
using UnityEngine;

public class NinjaDart : PowerBase
{
    public NinjaDartSpawn m_spawner;

    /// <summary>
    /// Created on the first FLOAT change and destroyed on FINISH. The null check keeps repeated
    /// FLOAT changes from stacking timers.
    /// </summary>
    private RepeatCoroutine m_repeat;

    protected override void Start()
    {
        base.Start();
    
        // The power level must be set before Start runs. LEVEL_1 to LEVEL_3 fire one dart per
        // volley, LEVEL_4 fires two and LEVEL_5 fires three.
        switch (GetPowerLevel)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
            case GlobalDefination.PowerLevel.LEVEL_2:
            case GlobalDefination.PowerLevel.LEVEL_3:
                m_spawner.Initialization(1);
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                m_spawner.Initialization(2);
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                m_spawner.Initialization(3);
                break;
        }
    }

    private void Fire(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        // The mode and burst arguments are not used. Every volley goes through the spawner.
        m_spawner.FireOneTime();
    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        base.OnChangedMode(mode, burstMode);

        m_mode = mode;
        m_burstMode = burstMode;

        if (mode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            if (m_repeat == null)
            {
                m_repeat = gameObject.AddComponent(typeof(RepeatCoroutine)) as RepeatCoroutine;
                m_repeat.Init(GetSpikeRateByPowerLevel(), 1);
                m_repeat.m_onCallback += ActivateFloatModePower;

                // The spawner is reset to zero rotation, so float-mode volleys start from an
                // unrotated spawner.
                m_spawner.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        else if (mode == GlobalDefination.PlayerPlayMode.FINISH)
        {
            if (m_repeat != null)
            {
                // Unity reports destroyed components as null, so a later FLOAT change builds a new
                // timer.
                Destroy(m_repeat);
            }
        }
        else if (mode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            if (m_burstMode)
            {
                Fire(mode, burstMode);
            }
        }
    }

    private void ActivateFloatModePower()
    {
        Fire(GlobalDefination.PlayerPlayMode.FLOAT, m_burstMode);
    }

    private float GetSpikeRateByPowerLevel()
    {
        // Drops by 0.1 per level, from 1 at LEVEL_1 to 0.6 at LEVEL_5, and falls back to 1 for any
        // other level. The value is passed to RepeatCoroutine.Init.
        float rate = 0;

        switch (GetPowerLevel)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
            default:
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
}
