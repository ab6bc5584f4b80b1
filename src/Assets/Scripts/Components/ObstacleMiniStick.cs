/*
 * An obstacle that, while the player is in DIVE mode and not bursting, homes in on the player once
 * within a detect radius, then attaches to the player's mini-obstacle container at a random point
 * on a circle. A four-value state machine drives it. FixedUpdate moves it from NONE to
 * ON_NONE_TO_STICK to ON_STICK. Mode-change and revive events from PlayerControlSystem move a
 * stuck obstacle to ON_STICK_TO_NONE and call Dead. While homing or stuck, trigger hits are not
 * passed to the base class.
 */
using UnityEngine;

public class ObstacleMiniStick : ObstacleCreature
{
    private enum MiniState
    {
        ON_NONE_TO_STICK,
        ON_STICK,
        ON_STICK_TO_NONE,
        NONE
    }

    /// <summary>
    /// The default angle and scale are captured on the first OnInit and restored on later ones.
    /// </summary>
    private Vector3 m_myDefaultAngle;
    private Vector3 m_myDefaultLocalScale;
    private Transform m_myDefaultParent;


    /// <summary>
    /// After Start this is in world units. FixedUpdate also uses 1.5 times this value as the
    /// distance that ends the released state.
    /// </summary>
    private float m_detectRadius = 100.0f;

    private MiniState m_miniState = MiniState.NONE;
    /// <summary>
    /// The local offset inside the container, chosen when the obstacle sticks and reapplied on
    /// every physics step.
    /// </summary>
    private Vector3 m_onStickPos;

    protected override void Start()
    {
        // The original parent is kept so the obstacle can be re-parented back whenever it is not
        // stuck.
        m_myDefaultParent = m_myTransform.parent;
        m_detectRadius /= LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
        Singleton<PlayerControlSystem>.Instance.m_onChangedMode += OnChangeMode;
        Singleton<PlayerControlSystem>.Instance.m_onRevive += OnPlayerShieldTanking;
    }

    /// <summary>
    /// On revive, a stuck obstacle is released and killed; every other state is left as it is.
    /// </summary>
    private void OnPlayerShieldTanking()
    {
        if (m_miniState == MiniState.ON_STICK)
        {
            m_miniState = MiniState.ON_STICK_TO_NONE;
            Dead();
        }
    }

    /// <summary>
    /// A burst or a switch to FLOAT releases and kills a stuck obstacle. A burst while homing only
    /// cancels the homing, back to NONE, without calling Dead.
    /// </summary>
    private void OnChangeMode(GlobalDefination.PlayerPlayMode mode, bool burst)
    {
        if (burst && m_miniState == MiniState.ON_STICK)
        {
            m_miniState = MiniState.ON_STICK_TO_NONE;
            Dead();
        }

        if (m_miniState == MiniState.ON_STICK && mode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            m_miniState = MiniState.ON_STICK_TO_NONE;
            Dead();
        }
        if (m_miniState == MiniState.ON_NONE_TO_STICK && burst)
            m_miniState = MiniState.NONE;
    }

    protected override void FixedUpdate()
    {
        Collider playerCollider = GetPlayerObject();

        if (playerCollider != null)
        {
            if (Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.DIVE &&
                !Singleton<PlayerControlSystem>.Instance.GetBurstMode &&
                m_miniState == MiniState.NONE)
            {
                m_miniState = MiniState.ON_NONE_TO_STICK;
            }
        }

        // Every state except ON_STICK undoes the container parenting and flattens local z, so a
        // released obstacle falls back into its own layer.
        if (m_miniState != MiniState.ON_STICK)
        {
            m_myTransform.parent = m_myDefaultParent;
            m_myTransform.SetLocalZ(0.0f);
        }

        // Leaving DIVE resets to NONE even from ON_STICK, and the next step then re-parents the
        // obstacle.
        if (Singleton<PlayerControlSystem>.Instance.m_playMode != GlobalDefination.PlayerPlayMode.DIVE)
            m_miniState = MiniState.NONE;

        if (playerCollider != null)
        {
            switch (m_miniState)
            {
                case MiniState.ON_NONE_TO_STICK:
                    // Moves at most 0.5 units per fixed step.
                    m_myTransform.position = 
                        Vector3.MoveTowards(m_myTransform.position, playerCollider.gameObject.transform.position, 0.5f);
                    if (Vector3.Distance(m_myTransform.position, playerCollider.gameObject.transform.position) < 0.5f)
                    {
                        m_miniState = MiniState.ON_STICK;

                        m_myTransform.parent = Singleton<PlayerControlSystem>.Instance.m_miniObstacleContainer.transform;

                        float miniStickAngle = Random.Range(0.0f, 360.0f);
                        // For example, a sprite x scale of 2 gives a stickDistance of 1.8, and an
                        // angle of 90 gives the offset (0, 1.8, 0).
                        float stickDistance =
                            0.9f * Singleton<PlayerControlSystem>.Instance.GetCurrentSprite.transform.localScale.x;
                        Vector3 offset = 
                            new Vector3(
                                Mathf.Cos(miniStickAngle * Mathf.Deg2Rad) * stickDistance,
                                Mathf.Sin(miniStickAngle * Mathf.Deg2Rad) * stickDistance,
                                0.0f);
                        m_onStickPos = offset;

                        Vector3 parentLE = m_myTransform.localEulerAngles;
                        // Adding 270, which is the same as subtracting 90, turns the local up axis
                        // toward the offset direction. For example, an angle of 90 gives a z of
                        // 360.
                        parentLE.z = miniStickAngle + 270.0f;
                        m_myTransform.localEulerAngles = parentLE;
                    }
                    break;
                case MiniState.ON_STICK:
                    m_myTransform.localPosition = m_onStickPos;
                    break;
                case MiniState.ON_STICK_TO_NONE:
                    // The obstacle stays released while the player is detected, so it cannot
                    // re-home at once. The else branch below also sets NONE once the player is no
                    // longer detected.
                    if (Vector3.Distance(m_myTransform.position, playerCollider.gameObject.transform.position) > m_detectRadius * 1.5f)
                    {
                        m_miniState = MiniState.NONE;
                    }
                    break;
                case MiniState.NONE:
                default:
                    break;
            }
        }
        else
        {
            m_miniState = MiniState.NONE;
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        // A zero scale marks the first init.
        if (m_myDefaultLocalScale == Vector3.zero)
        {
            m_myDefaultAngle = m_myTransform.localEulerAngles;
            m_myDefaultLocalScale = m_myTransform.localScale;
        }
        else
        {
            m_myTransform.localEulerAngles = m_myDefaultAngle;
            m_myTransform.localScale = m_myDefaultLocalScale;
        }
    }

    protected override void OnTriggerEnter(Collider collider)
    {
        // Base collision handling is skipped while homing or stuck.
        if (m_miniState != MiniState.ON_STICK && m_miniState != MiniState.ON_NONE_TO_STICK)
        {
            base.OnTriggerEnter(collider);
        }
    }

    private Collider GetPlayerObject()
    {
        // Scans only the player layer. If several PLAYER-tagged colliders are found, the last one
        // wins, and null means none was found.
        Collider[] overlapSphere = Physics.OverlapSphere(transform.position, m_detectRadius, Singleton<LayerManager>.Instance.Player);
        Collider findCollider = null;
        foreach (var collider in overlapSphere)
        {
            GameObjectIdentity goi = collider.GetComponent<GameObjectIdentity>();
            if (goi != null && goi.Identity == ObjectIdentity.PLAYER)
                findCollider = collider;
        }

        return findCollider;
    }
}
