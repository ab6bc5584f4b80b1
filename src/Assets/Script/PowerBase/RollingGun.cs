/*
 * Launches penetrating spikes from the player. In FLOAT mode, a RepeatCoroutine added on first
 * entry calls ActivateFloatModePower on a timer. In DIVE mode, each burst spawns one spike
 * directly, and FINISH destroys the timer. Each spike is a fresh instance of one of three prefabs
 * chosen by power level, parented to this gun at the player's position. The same level also sets
 * the timer value passed to RepeatCoroutine.
 */
using UnityEngine;

public class RollingGun : PowerBase
{
    public GameObject m_spikeLvl1;
    public GameObject m_spikeLvl2;
    public GameObject m_spikeLvl3;
    private RepeatCoroutine m_repeat;

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    /// <summary>
    /// Levels 1 to 3 share m_spikeLvl1, level 4 uses m_spikeLvl2 and level 5 uses m_spikeLvl3. Any
    /// other level leaves m_powerSpike null, and nothing is spawned or played. Each call overwrites
    /// m_powerSpike with the new instance.
    /// </summary>
    private void Init(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        m_powerSpike = null;

        //set power level
        switch ( GetPowerLevel )
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                m_powerSpike = Instantiate(m_spikeLvl1) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_2:
                m_powerSpike = Instantiate(m_spikeLvl1) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_3:
                m_powerSpike = Instantiate(m_spikeLvl1) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_4:
                m_powerSpike = Instantiate(m_spikeLvl2) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_5:
                m_powerSpike = Instantiate(m_spikeLvl3) as GameObject;
                break;

        }

        //set spike positioin
        if ( m_powerSpike != null )
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_PENETRATOR);
            m_powerSpike.transform.parent = this.transform;
            m_powerSpike.transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position;

            //set to center (z-axis)
            Vector3 newLocalPos = m_powerSpike.transform.localPosition;
            // Clearing local z keeps the player's x and y but puts the spike on this gun's plane.
            newLocalPos.z = 0;
            m_powerSpike.transform.localPosition = newLocalPos;

            if ( mode == GlobalDefination.PlayerPlayMode.DIVE )
            {
                // A 180 degree turn about z points the spike the opposite way to FLOAT.
                m_powerSpike.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
        }
    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        base.OnChangedMode(mode, burstMode);
        m_mode = mode;
        m_burstMode = burstMode;

        //instantiate power
        if ( mode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            // Built once with the rate of the current level; a later level change does not update
            // it. Unity's == treats the destroyed component as null, so FLOAT after FINISH creates
            // a new timer.
            if ( m_repeat == null )
            {
                m_repeat = gameObject.AddComponent(typeof(RepeatCoroutine)) as RepeatCoroutine;
                m_repeat.Init(GetSpikeRateByPowerLevel(), 1f);
                m_repeat.m_onCallback += ActivateFloatModePower;
            }
        }
        else if ( mode == GlobalDefination.PlayerPlayMode.FINISH)
        {
            if ( m_repeat != null )
            {
                Destroy(m_repeat);
            }
        }
        else if ( mode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            if ( burstMode == true )
            {
                // Only a burst in DIVE spawns a spike; without a burst, DIVE does nothing here.
                Init(mode, burstMode);
            }
        }
    }

    private void ActivateFloatModePower()
    {
        Init(GlobalDefination.PlayerPlayMode.FLOAT, m_burstMode);   
    }

    /// <summary>
    /// Returns 1.0 for level 1 and for anything unlisted, then 0.9, 0.8, 0.7 and 0.6 for levels 2
    /// to 5.
    /// </summary>
    private float GetSpikeRateByPowerLevel()
    {
        float ret = 0;

        switch ( GetPowerLevel )
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
            default:
                ret = 1f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_2:
                ret = 0.9f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_3:
                ret = 0.8f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                ret = 0.7f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                ret = 0.6f;
                break;
        }

        return ret;
    }
}
