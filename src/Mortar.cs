/*
 * Mortar power that fires spike objects from the player, with an explosion area set by power
 * level. OnChangedMode drives it: FLOAT mode adds a RepeatCoroutine whose callback fires a spike
 * each time, FINISH destroys that component, and DIVE fires a single spike only in burst mode.
 * Init builds and places each spike.
 */
using UnityEngine;

public class Mortar : PowerBase {
    public GameObject m_spikeLvl1;
    RepeatCoroutine m_repeat;
	// Use this for initialization
	protected override void Start () {
	    base.Start();
	}
    
    /// <summary>
    /// Explosion area grows by 25 per level, from 75 at LEVEL_1 to 175 at LEVEL_5. Any other level
    /// leaves InitExplodeArea uncalled.
    /// </summary>
    void Init(GlobalDefination.PlayerPlayMode mode, bool burstMode) {
        m_powerSpike = null;
        m_powerSpike = (GameObject)  Instantiate(m_spikeLvl1);
        MortarSpike mortarSpike = m_powerSpike.GetComponent<MortarSpike>();

        m_powerSpike.SetActive(true);
        switch (GetPowerLevel) {
        case GlobalDefination.PowerLevel.LEVEL_1:
            mortarSpike.InitExplodeArea(75f);
            break;
        case GlobalDefination.PowerLevel.LEVEL_2:
            mortarSpike.InitExplodeArea(100f);
            break;
        case GlobalDefination.PowerLevel.LEVEL_3:
            mortarSpike.InitExplodeArea(125f);
            break;
        case GlobalDefination.PowerLevel.LEVEL_4:
            mortarSpike.InitExplodeArea(150f);
            break;
        case GlobalDefination.PowerLevel.LEVEL_5:
            mortarSpike.InitExplodeArea(175f);
            break;
        }

        if (m_powerSpike != null) 
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_MORTAR);
            // Parents the spike to the mortar, puts it on the player and flattens its local z to
            // 0. In FLOAT mode it is also turned 180 degrees.
            m_powerSpike.transform.parent = transform;
            m_powerSpike.transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position;
            
            Vector3 targetPos = m_powerSpike.transform.localPosition;
            targetPos.z = 0;
            m_powerSpike.transform.localPosition = targetPos;
            
            if (mode == GlobalDefination.PlayerPlayMode.FLOAT) {
                m_powerSpike.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
        }
    }
    
    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode) {
        base.OnChangedMode(mode, burstMode);
        m_mode = mode;
        m_burstMode = burstMode;
        if (mode == GlobalDefination.PlayerPlayMode.FLOAT) {
            // The null check keeps repeated FLOAT notifications from stacking RepeatCoroutine
            // components and callbacks.
            if (m_repeat == null) {
                m_repeat = gameObject.AddComponent(typeof(RepeatCoroutine)) as RepeatCoroutine;
                m_repeat.Init(GetSpikeRateByPowerLevel(), 1);
                m_repeat.m_onCallback += ActivateFloatModePower;
            }

        } else if (mode == GlobalDefination.PlayerPlayMode.FINISH) {
            if (m_repeat != null) {
                Destroy(m_repeat);
            }

        } else if (mode ==GlobalDefination.PlayerPlayMode.DIVE) {
            if(m_burstMode) {
                Init(mode, burstMode);
            }
        }
    }
    
    /// <summary>
    /// Drops by 0.1 per level, from 1.0 at LEVEL_1 to 0.6 at LEVEL_5; unknown levels get 1.0. The
    /// value is passed to RepeatCoroutine.Init.
    /// </summary>
    float GetSpikeRateByPowerLevel() {
        float val = 0f;
        switch (GetPowerLevel) {
        case GlobalDefination.PowerLevel.LEVEL_1:
        default:
            val = 1.0f;
            break;
        case GlobalDefination.PowerLevel.LEVEL_2:
            val = 0.9f;
            break;
        case GlobalDefination.PowerLevel.LEVEL_3:
            val = 0.8f;
            break;
        case GlobalDefination.PowerLevel.LEVEL_4:
            val = 0.7f;
            break;
        case GlobalDefination.PowerLevel.LEVEL_5:
            val = 0.6f;
            break;
        }
        
        return val;
    }
    
    /// <summary>
    /// Repeater callback: always fires as FLOAT, reusing the burst flag last given to
    /// OnChangedMode.
    /// </summary>
    void ActivateFloatModePower() {
        Init(GlobalDefination.PlayerPlayMode.FLOAT, m_burstMode);
    }

}
