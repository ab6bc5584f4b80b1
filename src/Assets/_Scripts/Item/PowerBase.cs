/*
 * Base class for player powers. It subscribes OnChangedMode to the player's mode-change event in
 * Start and unsubscribes in OnDestroy, so subclasses override OnChangedMode and must call
 * base.Start. It also stores the power level, can follow a target in x and y, and can schedule its
 * own destruction.
 */
using UnityEngine;

public class PowerBase : MonoBehaviour
{
	private GameObject m_followTarget;
	
	public float m_lifetime;

	protected GameObject m_powerSpike;
	protected Transform m_parentTransform;

	protected GlobalDefination.PlayerPlayMode m_mode;
	protected bool m_burstMode;

	private GlobalDefination.PowerLevel m_powerLevel;

    protected virtual void Start()
    {
        Singleton<PlayerControlSystem>.Instance.m_onChangedMode += OnChangedMode;
    }

    protected virtual void OnDestroy()
    {
        // The unsubscribe is skipped when the player system no longer exists.
        if (Singleton<PlayerControlSystem>.Instance != null)
        {
            Singleton<PlayerControlSystem>.Instance.m_onChangedMode -= OnChangedMode;
        }
    }

    protected virtual void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
    }

	public virtual void SetPowerLevel(GlobalDefination.PowerLevel level)
	{
		m_powerLevel = level;
	}

	public GlobalDefination.PowerLevel GetPowerLevel
	{
		get { return m_powerLevel; }
	}

    public void Remove()
	{
		Destroy(gameObject);
	}

	public void SetParentTransform(Transform t)
	{
		m_parentTransform = t;
	}

	protected virtual void Update()
	{
		if (m_followTarget != null)
		{
			// Copies only x and y, so this object keeps its own z.
			transform.position = new Vector3(m_followTarget.transform.position.x, m_followTarget.transform.position.y,	transform.position.z);
		}
	}
	
	protected virtual void SetFollowTarget(GameObject go)
	{
		m_followTarget = go;
	}
	
	public virtual void SetLifeTime(float time)
	{
		// A zero or negative time keeps the power alive until Remove is called.
		if (time > 0)
		{
			Destroy(gameObject, time);
		}
	}
}
