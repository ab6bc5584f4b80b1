/*
 * More fish behaviours. BasicSwimAngle eases the tilt toward a random angle, re-rolled on each
 * direction change. BasicSwimAngleNoDirection moves in a straight line at a random angle and
 * speed, matched to the swim direction. BurstSinkSwim sinks slowly, then bursts upward at an
 * angle, in a loop. FishAreaChase and FishAreaChaseOutlook move toward a nearby player and face
 * it, the latter also swapping sprites. FishBornBaby spawns pooled babies each time its base picks
 * a new angle. FishEnlarge swaps sprite and collider while the player is near. Most hook
 * FishCreature or Creature callbacks to reset on pool reuse, and skip updates while paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using UnityEngine;

public class BasicSwimAngle : MonoBehaviour
{
    public RangeFloatClass m_angleRange;

    protected FishCreature m_fishCreature;
    protected float m_angle = 35f;

	// Use this for initialization
    void Start()
    {
        m_fishCreature = GetComponent<FishCreature>();
        // A new target angle is rolled each time the fish changes swim direction.
        m_fishCreature.m_onChangeDirection += OnChangeDirection;
        m_fishCreature.m_init += OnInitFromPooling;
        UpdateAngle();
    }

    private void OnChangeDirection(GlobalDefination.FishSwimDirection d)
    {
        UpdateAngle();
    }

    private void OnInitFromPooling()
    {
        // Pool reuse clears the rotation but keeps the previous m_angle, so the fish eases back
        // toward that angle.
        transform.localEulerAngles = Vector3.zero;
    }

    protected virtual void UpdateAngle()
    {
        m_angle = m_angleRange.getValue;
    }

	void FixedUpdate () {
        if (GameSystem.IsPaused)
            return;

        Vector3 eLocal = transform.localEulerAngles;
        // Each fixed step closes 10×dt of the shortest angular gap to m_angle.
        eLocal.z += Mathf.DeltaAngle(eLocal.z, m_angle) * Time.fixedDeltaTime * 10f;
        transform.localEulerAngles = eLocal;
        
	}
}

public class BasicSwimAngleNoDirection : MonoBehaviour
{
    public RangeFloatClass m_angleRange;
    public RangeFloatClass m_speedRange;

    protected tk2dSprite m_mySprite;
    protected Vector3 m_angleVec;

    protected FishCreature m_fishCreature;
    protected float m_angle = 35f;
    protected float m_ySpeed = 4f;
	// Use this for initialization
	void Start () {
        m_fishCreature = GetComponent<FishCreature>();
        m_fishCreature.m_onChangeDirection += OnChangeDirection;
        this.GetComponent<Creature>().m_init += OnInitFromPooling;
        m_mySprite = GetComponent<tk2dSprite>();
         // m_angleVec stays zero until this delayed call, so the fish does not move during its
         // first 0.1 seconds.
         Invoke("UpdateAngle", 0.1f);
        UpdateSpeed();
	}

    private void UpdateSpeed()
    {
        // Despite its name, this speed scales both axes of the movement.
        m_ySpeed = m_speedRange.getValue / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
    }
    private void OnChangeDirection(GlobalDefination.FishSwimDirection d)
    {
        UpdateAngle();
        UpdateSpeed();
    }
    private void OnInitFromPooling()
    {
        UpdateAngle();
        UpdateSpeed();
    }

    private void UpdateAngle()
    {
        m_angle = m_angleRange.getValue;
        m_angleVec = new Vector3(Mathf.Cos(Mathf.Deg2Rad * m_angle), Mathf.Sin(Mathf.Deg2Rad * m_angle), 0);

        // Forces the x sign to match the swim direction: negative when swimming LEFT, positive
        // when RIGHT.
        if ((m_fishCreature.GetSwimDirection == GlobalDefination.FishSwimDirection.LEFT && m_angleVec.x > 0) ||
            (m_fishCreature.GetSwimDirection == GlobalDefination.FishSwimDirection.RIGHT && m_angleVec.x < 0))
        {
            m_angleVec.x *= -1;
        }

        // Makes y opposite in sign to the angle. For 30°, y = sin 30° = 0.5 is flipped to -0.5, so
        // the fish sinks; for -30° it rises.
        if( (m_angle > 0 && m_angleVec.y > 0) || (m_angle < 0 && m_angleVec.y < 0) )
            m_angleVec.y *= -1;
    }

    void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        Vector3 v = transform.position;
        v.x += m_angleVec.x * m_ySpeed * Time.fixedDeltaTime;
        v.y += m_angleVec.y * m_ySpeed * Time.fixedDeltaTime;
        transform.position = v;
    }
}

public class BurstSinkSwim : MonoBehaviour
{
    public float m_sinkVelocity = 5;
    public float m_burstVelocity = 5;
    private tk2dSprite m_mySprite;

    /// <summary>
    /// The fish starts in SINK.
    /// </summary>
    private enum BurstSinkState { BURST, SINK }
    BurstSinkState state = BurstSinkState.SINK;

    private float m_burstAcc;
    private Vector3 m_burstTo;
    private float m_lowerLine;
    public float m_diffBurstToGo;
    private float m_burstToGo;

    void Awake()
    {
        m_mySprite = GetComponent<tk2dSprite>();
    }
    void Start()
    {
        // m_lowerLine is the starting local y. Sinking below it triggers the next burst.
        m_lowerLine = transform.localPosition.y;
        this.GetComponent<Creature>().m_init += OnInitFromPooling;
        UpdateBurst();
    }

    private void OnInitFromPooling()
    {
        m_lowerLine = transform.localPosition.y;
        state = BurstSinkState.SINK;
        UpdateBurst();
    }

    /// <summary>
    /// Only the BURST state starts the squash-and-launch coroutine; SINK needs no setup.
    /// </summary>
    private void UpdateBurst()
    {
        switch (state)
        {
            case BurstSinkState.SINK:
                break;

            case BurstSinkState.BURST:
                StartCoroutine(UpdateAnimation());
                break;
        }
    }

    /// <summary>
    /// Returns 45–60° (up-right) or 120–135° (up-left), with equal chance.
    /// </summary>
    private float GetBurstToAngle()
    {
        float angle = UnityEngine.Random.Range(0f, 15f);
        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            angle = 60f - angle;
        }
        else
        {
            angle = 120f + angle;
        }
        return angle;
    }
    private IEnumerator UpdateAnimation()
    {
        HOTween.To(m_mySprite, 0.2f, new TweenParms().Prop("scale", new Vector3(1.2f, 0.7f, 1)));
        float angle = GetBurstToAngle();
        m_burstTo = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);

        // Outside the boundary, the side is chosen by position instead of by chance: up-right when
        // local x is below 1, up-left otherwise.
        if (!GetComponent<FishCreature>().IsFishWithinBoundary())
        {
            angle = UnityEngine.Random.Range(0f, 15f);
            if (transform.localPosition.x < 1)
            {
                angle = 60 - angle;
            }
            else
            {
                angle = 120 + angle;
            }
            m_burstTo = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
        }
        m_burstTo.Normalize();
        // Squash for 0.2 seconds, wait 0.4 seconds, then set the launch speed and stretch. During
        // the wait, the BURST update drifts the fish at the decayed previous speed, which is at
        // least 0.05.
        yield return new WaitForSeconds(.4f);
        m_burstAcc = m_burstVelocity;
        HOTween.To(m_mySprite, 0.3f, new TweenParms().Prop("scale", new Vector3(0.7f, 1.2f, 1)));
    }
    private IEnumerator ChangeToSink()
    {
        
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
        state = BurstSinkState.SINK;
        HOTween.To(m_mySprite, 0.3f, new TweenParms().Prop("scale", Vector3.one));
    }
    void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        bool isOutOfCameraView = false;

        // Beyond a screen height from the player, or in FLOAT mode more than half a screen above
        // the player, the fish is treated as off view. Scale and rotation are reset, and movement
        // and state are frozen.
        if (Vector3.Distance(Singleton<PlayerControlSystem>.Instance.m_transform.position, transform.position) > ScreenManager.Instance.Height)
        {
            isOutOfCameraView = true;
        }
        if (Singleton<PlayerControlSystem>.Instance.CurrentPlayMode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            if (transform.position.y - Singleton<PlayerControlSystem>.Instance.m_transform.position.y > ScreenManager.Instance.Height / 2)
                isOutOfCameraView = true;
        }

        if (isOutOfCameraView)
        {
            if (m_mySprite.scale != Vector3.one)
                m_mySprite.scale = Vector3.one;

            if (transform.localEulerAngles!= Vector3.zero)
                transform.localEulerAngles = Vector3.zero;

            return;
        }

        // The burst target line is recomputed each step as m_lowerLine plus m_diffBurstToGo.
        m_burstToGo = m_diffBurstToGo + m_lowerLine;
        Vector3 newPos = transform.localPosition;

        Vector3 angle = transform.localEulerAngles;
        switch (state)
        {
            case BurstSinkState.BURST:
                
                // Speed decays by 1/1.03 per fixed step, not scaled by dt, and is floored at 0.05.
                // For example, 5 falls to about 3.72 after 10 steps.
                m_burstAcc /= 1.03f;
                m_burstAcc = Mathf.Max(0.05f, m_burstAcc);
                newPos.x += m_burstTo.x * m_burstAcc;
                newPos.y += m_burstTo.y * m_burstAcc;
                float deg = Mathf.Atan2(m_burstTo.y, m_burstTo.x) * Mathf.Rad2Deg;
                // Subtracting 90 points the sprite's up axis along the burst direction.
                float to = deg - 90;

                angle.z += Mathf.DeltaAngle(angle.z, to) * Time.fixedDeltaTime * 4;

                break;
            case BurstSinkState.SINK:

                newPos.y -= m_sinkVelocity * Time.fixedDeltaTime;
                // Sinking falls m_sinkVelocity units per second and eases the rotation back to 0
                // at 2×dt per step.
                angle.z += Mathf.DeltaAngle(angle.z, 0f) * Time.fixedDeltaTime * 2;
                break;
        }
        newPos.z = 0.0f;
        transform.localPosition = newPos;
        transform.localEulerAngles = angle;


        // SINK below the lower line switches to BURST. BURST above the target line switches back
        // to SINK and restores the normal scale.
        if (state == BurstSinkState.SINK)
        {
            if (transform.localPosition.y < m_lowerLine)
            {

                state = BurstSinkState.BURST;
                UpdateBurst();
            }
        }
        if (state != BurstSinkState.SINK)
        {
            if (transform.localPosition.y > m_burstToGo)
            {
                state = BurstSinkState.SINK;
                HOTween.To(m_mySprite, 0.3f, new TweenParms().Prop("scale", Vector3.one));
            }
        }
    }
}

public class FishAreaChase : MonoBehaviour
{
    public float m_chaseAreaRadius;
    public float m_speedPerSeconds;
    protected Collider m_chaseTarget { get; set; }

    virtual protected void Start()
    {
        // Converted once in Start; FixedUpdate uses the converted radius and speed.
        m_chaseAreaRadius = m_chaseAreaRadius / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
        m_speedPerSeconds = m_speedPerSeconds / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
    }
    virtual protected void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        m_chaseTarget = GetPlayerObject();
        if (m_chaseTarget != null)
        {
            // MoveTowards limits the step to speed×dt and never overshoots the player.
            transform.position = Vector3.MoveTowards(transform.position, m_chaseTarget.transform.position, m_speedPerSeconds * Time.fixedDeltaTime);
            // A 1-unit dead zone on x keeps the head from flipping while the player is nearly
            // above or below. It uses -1 when the player is to the right and 1 when to the left.
            if (m_chaseTarget.transform.position.x - 1 > transform.position.x)
            {
                GetComponent<FishCreature>().SetHeadDirection(-1);
            }
            else if (m_chaseTarget.transform.position.x + 1 < transform.position.x)
            {
                GetComponent<FishCreature>().SetHeadDirection(1);
            }
        }
    }
    private Collider GetPlayerObject()
    {
        // Searches only the player layer. It returns the last overlapping collider whose identity
        // is PLAYER, or null if there is none.
        Collider[] hits = Physics.OverlapSphere(transform.position, m_chaseAreaRadius, Singleton<LayerManager>.Instance.Player);
        Collider returnVal = null;
        foreach (Collider c in hits)
        {
            GameObjectIdentity identity = c.GetComponent<GameObjectIdentity>();
            if (identity != null)
            {
                if (identity.Identity == ObjectIdentity.PLAYER)
                {
                    returnVal = c;
                }
            }
        }
        return returnVal;
    }
}
public class FishAreaChaseOutlook : FishAreaChase
{
    public string m_normalSpriteName;
    public string m_attackSpriteName;
    public tk2dBaseSprite m_fishSprite;
    private enum FishState { ATTACK, NORMAL };

    private FishState m_fishState = FishState.NORMAL;

    protected override void Start()
    {
        base.Start();
        GetComponent<tk2dBaseSprite>().SetSprite(m_normalSpriteName);
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // The sprite changes only on a state transition, not on every frame of the chase.
        FishState newState = FishState.NORMAL;
        if (m_chaseTarget != null)
        {
            newState = FishState.ATTACK;
        }
        else
        {
            newState = FishState.NORMAL;
        }

        if (m_fishState != newState)
        {
            m_fishState = newState;
            switch (m_fishState)
            {
                case FishState.NORMAL:
                    m_fishSprite.SetSprite(m_normalSpriteName);
                    break;
                case FishState.ATTACK:
                    m_fishSprite.SetSprite(m_attackSpriteName);
                    break;
            }
        }
    }
}

public class FishBornBaby : RandomBurstAngle
{
    public GameObject m_baby;
    public int m_babyCount = 2;
    tk2dBaseSprite m_sprite;
    /// <summary>
    /// Fetched lazily on first use and cached.
    /// </summary>
    private tk2dBaseSprite MySprite
    {
        get
        {
            if(m_sprite == null)
            {
                m_sprite = GetComponent<tk2dBaseSprite>();
            }
            return m_sprite;
        }
    }
    /// <summary>
    /// Restores the normal scale, then takes m_babyCount babies from the pool. Each is placed at
    /// this fish's position, shifted 0.1 on z; since babyZ is fixed, all babies share that z.
    /// </summary>
    private IEnumerator BornBaby()
    {
        HOTween.To(MySprite, 0.5f, new TweenParms().Prop("scale", Vector3.one));
        
        GameObject baby = null;
        float babyZ = 0.1f;
        for (int i = 0; i < m_babyCount; ++i)
        {
            baby = Singleton<LevelControlManager>.Instance.Pooling.GetElement(m_baby);
            baby.SetActive(true);
            baby.transform.position = gameObject.transform.position;
            baby.transform.SetZ(transform.position.z + babyZ);
        }
        yield return null;
    }

    /// <summary>
    /// Stretches the sprite before the base burst.
    /// </summary>
    protected override void BeforeBurst()
    {
        base.BeforeBurst();
        HOTween.To(MySprite, 0.3f, new TweenParms().Prop("scale", new Vector3(0.7f, 1.2f, 1)));
    }
    /// <summary>
    /// Every angle update from the base also starts a new round of babies.
    /// </summary>
    protected override void UpdateAngle()
    {
        base.UpdateAngle();
        StartCoroutine(BornBaby());
    }

}

public class FishEnlarge : MonoBehaviour
{
    public float m_enlargeWhenRadius;
    private float m_enlargeWhenRadiusValue = 0;
    public string m_enlargeSprite_Large;
    public string m_enlargeSprite_Normal;
    public BoxCollider m_boxCollider;
    public Vector3 m_enlargeColliderSize;
    private Vector3 m_normalColliderSize;
    private Vector3 m_normalColliderCenter;
    public Vector3 m_enlargeColliderCenter;

    public float m_tweenDuration = 0.4f;
    public float m_scaleUpRatio = 0.2f;

    private enum FishEnlargeState { LARGE, NORMAL, NONE };

    private FishEnlargeState m_fishEnlargeState = FishEnlargeState.NORMAL;


    void Start()
    {
        m_normalColliderSize = m_boxCollider.size;
        m_normalColliderCenter = m_boxCollider.center;

        // The radius is converted to scaled units once; GetPlayerObject uses the converted value.
        m_enlargeWhenRadiusValue = m_enlargeWhenRadius / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;

        GetComponent<tk2dBaseSprite>().SetSprite(m_enlargeSprite_Normal);
    }

    void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        Collider hit = GetPlayerObject();

        // State starts as NORMAL, matching the sprite set in Start, so nothing tweens until the
        // player first comes within the radius.
        FishEnlargeState newState = FishEnlargeState.NORMAL;
        if (hit != null)
        {
            newState = FishEnlargeState.LARGE;
        }
        else
        {
            newState = FishEnlargeState.NORMAL;
        }

        // On each transition, the sprite shrinks to m_scaleUpRatio and bounce-tweens back to 1.
        // The collider size and centre switch immediately, without a tween.
        if (m_fishEnlargeState != newState)
        {
            m_fishEnlargeState = newState;

            switch (m_fishEnlargeState)
            {
                case FishEnlargeState.LARGE:
                    GetComponent<tk2dBaseSprite>().scale = Vector3.one * m_scaleUpRatio;
                    GetComponent<tk2dBaseSprite>().SetSprite(m_enlargeSprite_Large);
                     HOTween.To(GetComponent<tk2dBaseSprite>(), m_tweenDuration, new TweenParms().Prop("scale", Vector3.one).Ease(EaseType.EaseOutBounce));
                    m_boxCollider.size = m_enlargeColliderSize;
                    m_boxCollider.center = m_enlargeColliderCenter;
                    break;
                case FishEnlargeState.NORMAL:
                    GetComponent<tk2dBaseSprite>().SetSprite(m_enlargeSprite_Normal);
                    GetComponent<tk2dBaseSprite>().scale = Vector3.one * m_scaleUpRatio;
                    HOTween.To(GetComponent<tk2dBaseSprite>(), m_tweenDuration, new TweenParms().Prop("scale", Vector3.one).Ease(EaseType.EaseOutBounce));
                    m_boxCollider.size = m_normalColliderSize;
                    m_boxCollider.center = m_normalColliderCenter;
                    break;
            }
        }
    }

    /// <summary>
    /// Same search as FishAreaChase, using the enlarge radius: the last PLAYER collider in range,
    /// or null.
    /// </summary>
    private Collider GetPlayerObject()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, m_enlargeWhenRadiusValue, Singleton<LayerManager>.Instance.Player);
        Collider returnVal = null;
        foreach(Collider c in hits)
        {
            GameObjectIdentity identity = c.GetComponent<GameObjectIdentity>();
            if (identity != null)
            {
                if(identity.Identity == ObjectIdentity.PLAYER)
                {
                    returnVal = c;
                }
            }
        }
        return returnVal;
    }

}
