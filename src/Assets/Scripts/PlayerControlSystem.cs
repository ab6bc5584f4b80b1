/*
 * Drives the player's mine through one round: a throw animation drops it into the water, and
 * Update then moves it each frame from tilt input and a vertical speed. The play mode decides
 * whether the mine is diving, launching on a speed burst, floating back up as a torpedo, or
 * finishing. SetMode and SetBurstMode are the switch points; both rewrite m_ySpeed and notify
 * m_onChangedMode listeners. Collisions reported through OnCreatureCollide can bounce the mine,
 * absorb a hit with the shield, offer a revive or force the switch to torpedo. Burst fuel is a
 * running timer measured against m_burstTime. On reaching the surface a finish animation plays,
 * then mission results are tallied and the end popup opens once no mission popup is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class PlayerControlSystem : Singleton<PlayerControlSystem> {

    /// <summary>
    /// Full tank in seconds. UpdateBurstBar divides the remaining fuel by it, so with m_burstTime 6
    /// and 2 seconds used the bar reads (6 - 2) / 12 = 0.33. ActivateItemEffect also uses it as the
    /// cap: below it a fuel pickup grows the tank, and at or above it a pickup rewinds the timer
    /// instead.
    /// </summary>
    private float MAX_BURST_TANK_DURATION = 12.0f;
    
    /// <summary>
    /// Multiplies the per-frame move vector in Update. MoveWithinBoundary applies the same factor
    /// in its look-ahead, so the boundary test matches the step that is actually taken.
    /// </summary>
    public float m_speedMul;
    /// <summary>
    /// Vertical speed in DIVE while not bursting. MakeItSlowMotion halves it for the shield-hit
    /// slowdown.
    /// </summary>
    public float m_divingSpeed;
    /// <summary>
    /// Vertical speed in FLOAT while not bursting. On entering FLOAT, SlowMotionOnStartFloat ramps
    /// m_ySpeed from zero up to this value.
    /// </summary>
    public float m_floatSpeed;
    
    /// <summary>
    /// Vertical speed while bursting in DIVE. SPEED_BURST mode uses 2.5 times this value.
    /// </summary>
    public float m_burstSpeed;
    /// <summary>
    /// Start overwrites this with 0.2, so any Inspector value is replaced at runtime.
    /// </summary>
    public float m_floatBurstSpeed;

    /// <summary>
    /// UpdateCameraMovement moves this transform toward the mine each frame and keeps its own z.
    /// </summary>
    public Transform m_followCameraTransform;

    /// <summary>
    /// The mine is the visible body in every mode except FLOAT, where SetTorpedo swaps in
    /// m_torpedo. GetCurrentSprite picks between the two by mode.
    /// </summary>
    public GameObject m_mine;
    public GameObject m_torpedo;
    
    /// <summary>
    /// Cached in Awake so the per-frame code avoids repeated transform lookups.
    /// </summary>
    [HideInInspector]
    public Transform m_transform;
    
    /// <summary>
    /// Read from GameSystem in Awake. It selects the mine and torpedo sprites, the power that
    /// PowerSystem creates, and the weapon daily mission match.
    /// </summary>
    public GlobalDefination.PowerType m_powerType;
    public GlobalDefination.PowerLevel m_powerLevel;

    /// <summary>
    /// Drives both switches in Update. GetCurrentSprite and GetCurrentPowerContainer also read it,
    /// so they change the moment SetMode assigns a new value.
    /// </summary>
    public GlobalDefination.PlayerPlayMode m_playMode;

    /// <summary>
    /// Read from GameSystem. A value above zero makes the throw start in SPEED_BURST. The same
    /// value is passed to GetPosByMeter as the depth at which that burst ends.
    /// </summary>
    public float m_speedBoost;

    private PowerBase m_currentPower;

    public static GlobalDefination.PowerType m_staticPower = GlobalDefination.PowerType.NINJA_DART;

    /// <summary>
    /// The character who throws the mine at the start and catches it in the finish animation.
    /// </summary>
    public GameObject m_playerChar;
    public GameObject m_powerContainer;
    /// <summary>
    /// The frozen arm is reparented into this container or the torpedo one, depending on which body
    /// is active.
    /// </summary>
    public GameObject m_minePowerContainer;
    public GameObject m_torpedoPowerContainer;
    public GameObject m_playerPowerContainer;
    /// <summary>
    /// Its child count is read every frame as the number of mini obstacles slowing horizontal
    /// movement.
    /// </summary>
    public GameObject m_miniObstacleContainer;
    
    /// <summary>
    /// Instantiated in Start only when the shield level is above zero. m_mineShield therefore stays
    /// null otherwise, and every use checks for that first.
    /// </summary>
    public GameObject m_mineShieldPrefab;
    private MineShieldSetup m_mineShield;
    /// <summary>
    /// Started when a speed burst ends and when burst fuel runs out during a dive, each time
    /// together with setInvincible.
    /// </summary>
    public KillingWave m_killingWave;
    public BlasterWave m_blasterWave;
    public GameObject m_mineIndicator;
    /// <summary>
    /// Each cloud's animation is stopped when the end popup opens.
    /// </summary>
    public CloudControl[] m_cloudContainer;
    public HazardBulletSpawn m_hazardBulletSpawn;
    public FrozenExtendArm m_frozenArmSpawn;
    public BlueHoleEletricEel m_blueHoleSpawn;

    /// <summary>
    /// Vertical part of the per-frame move. It is written by SetMode, SetBurstMode,
    /// SlowMotionOnStartFloat and MakeItSlowMotion, and read through YSpeed.
    /// </summary>
    private float m_ySpeed;

    private bool m_divingMode;

    // Whether the submarine is bursting (adds extra sinking/rising speed)
    private bool m_burstMode;
    
    // If activated speed boost, it's launching the rocket
    private bool m_rocketLauncherMode;
    
    /// <summary>
    /// Counts burst seconds used. SetBurstMode starts and stops it without resetting, so the time
    /// accumulates across presses until the tank is spent.
    /// </summary>
    private Timer m_burstTimeCounter;
    /// <summary>
    /// NONE means normal tilt control. ON_OBSTACLE_COLLIDE means the mine is bouncing with no
    /// input. ON_SHIELD_COLLIDE means it moves vertically only while the sprite rights itself.
    /// </summary>
    private GlobalDefination.MineBehaviorMode m_mineBehaviorMode = GlobalDefination.MineBehaviorMode.NONE;
    /// <summary>
    /// Guards UpdateThrowAnimation so the throw runs at most once per scene.
    /// </summary>
    private bool m_isPlayAnimationStarted;
    /// <summary>
    /// Set when the throw finishes. onBackButton treats the round as in play only after this point.
    /// </summary>
    private bool m_isStartPlaying;
    /// <summary>
    /// Set when the finish coroutine starts. In NONE mode it, together with m_isEndPopUIShow, gates
    /// the single start of ShowEndPopup.
    /// </summary>
    private bool m_isFinishAnimation;
    private bool m_isEndPopUIShow;
    
    private PopupEndGame popupEndGame;
    
    /// <summary>
    /// True while the float speed ramp runs. OnDown and OnUp ignore burst presses during that time.
    /// </summary>
    private bool m_onTransitionDiveToFloat;
    
    public static float m_speedBurstLimit;
    
    private PopupRevive popupRevive;
    /// <summary>
    /// True while the revive popup is pending, so further fish hits neither open another popup nor
    /// switch to torpedo.
    /// </summary>
    private bool m_isAskingRevive;
    /// <summary>
    /// Set for half a second by setInvincible. While set, a fish hit in DIVE kills the fish instead
    /// of hurting the mine.
    /// </summary>
    private bool m_isInvincible;
    
    /// <summary>
    /// Holds the last DIVE, FLOAT or SPEED_BURST mode; START, FINISH and NONE do not update it.
    /// OnCollideObstacle uses it to choose the punch rotation, and CurrentPlayMode exposes it.
    /// </summary>
    private GlobalDefination.PlayerPlayMode m_playerCurrentMode;

    /// <summary>
    /// Added on the first obstacle hit, with RecoverBackFromStunned as its callback.
    /// RecoverBackFromStunned destroys it, so a later hit creates a fresh one.
    /// </summary>
    private RepeatCoroutine m_repeatCoroutine;
    private Vector3 m_obstacleBoundMePos;
    /// <summary>
    /// Compared with REVIVE_MAX_COUNT before a revive is offered, and used to scale the revive
    /// price.
    /// </summary>
    public int m_reviveCount { get; private set; }

    /// <summary>
    /// Bounce state set by OnCollideObstacle: the decaying offset length, its direction in degrees,
    /// and the object that was hit.
    /// </summary>
    private float m_bounceDistance;
    private float m_bounceAngle;
    private GameObject m_bounceGameObjectCollide;

    private PunchRotation m_punchRotationComponent;

    #region public setting properties

    /// <summary>
    /// Total fuel seconds. It starts from GameSystem, and fuel pickups add 3 seconds while below
    /// the cap. A value of 0 means no tank, and pickups then give no fuel.
    /// </summary>
    public float m_burstTime
    {
        get;
        set;
    }

    /// <summary>
    /// Copied from GameDataManager.EngineLevel in Start and handed to the mine's MineSetup.
    /// </summary>
    public GlobalDefination.PowerLevel m_mineTailLevel
    {
        get;
        set;
    }
    
    public static GlobalDefination.PowerLevel m_staticPowerLevel;
    
    /// <summary>
    /// Refreshed every frame from the mini obstacle container before the speed debuff is applied.
    /// </summary>
    public int m_miniObstacleCount
    {
        get;
        set;
    }
    #endregion

    public bool m_debug = false;

    /// <summary>
    /// Listeners receive a mode and the current burst flag. SetMode, SetPower and
    /// OnBurstModeTriggerPower all invoke it, and SetPower can pass pseudo-modes such as
    /// ON_FISH_COLLIDE.
    /// </summary>
    public Action<GlobalDefination.PlayerPlayMode, bool> m_onChangedMode;
    /// <summary>
    /// Fires after the shield absorbs a hit and after a revive is accepted.
    /// </summary>
    public Action m_onRevive;

    /// <summary>
    /// Copies the session setup from GameSystem before Start builds the weapons from it.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;

        m_powerType = GameSystem.Instance.PowerType;
        // Runs after m_powerType is read and before PowerLevel is read back. It writes
        // GameSystem.PowerLevel from the power type, so the next statement picks up the level
        // mapped from that type.
        UpdateMineSpriteLevel();
        m_powerLevel = GameSystem.Instance.PowerLevel;

        m_speedBoost = GameSystem.Instance.GetBoostTypeValue;
        m_burstTime = GameSystem.Instance.GetBurstTankTimerValue;

        popupRevive = null;
        popupEndGame = null;
        
        m_transform = gameObject.transform;
    }

    // Use this for initialization
    void Start () 
    {
        m_floatBurstSpeed = 0.2f;
        m_reviveCount = 0;

        m_playerChar.SetActive(true);

        // The timer is reset right after creation, so the round starts with the whole tank
        // available.
        m_burstTimeCounter = Timer.StartTimer(gameObject);
        m_burstTimeCounter.ResetTimer();

        // Hides the mine until the throw animation reveals it.
        GetCurrentSprite.SetActive(false);

        m_isStartPlaying = false;
        m_isPlayAnimationStarted = false;
        m_isFinishAnimation = false;
        m_isEndPopUIShow = false;
        m_onTransitionDiveToFloat = false;
        m_isInvincible = false;

        // NONE is the pre-throw state. In NONE, OnClicked starts the throw and Update only
        // refreshes the meter.
        m_playMode = GlobalDefination.PlayerPlayMode.NONE; 

        m_rocketLauncherMode = false;
        
        UpdateWeaponPowerSet();
        UpdateWeaponEquip();
        UpdateBurstBar();
        UpdateTailLevel();

        // Must follow UpdateTailLevel, which fills m_mineTailLevel.
        m_mine.GetComponent<MineSetup>().SetTailLevel(m_mineTailLevel);
        
        if (!m_debug)
        {

            // Passes OnClicked to the tutorial step as its start action, so the throw begins
            // through the tutorial system. Debug mode skips this step.
            TutorialSystem.CheckTutorialStepIsLocked (TutorialSystem.TutorialStep.MOBFISH_ENTER_WORLD, onComplete: null, onActivateStart: OnClicked);
        }

        // The shield is parented to the mine at its origin, so it follows the mine body. It is not
        // attached to the torpedo.
        if (GameSystem.Instance.GetShieldLevelValue > 0)
        {
            m_mineShield = ((GameObject) Instantiate (m_mineShieldPrefab)).GetComponent<MineShieldSetup> ();
            m_mineShield.gameObject.transform.parent = m_mine.transform;
            m_mineShield.gameObject.transform.localPosition = Vector3.zero;
            m_mineShield.SetShieldLayer(GameSystem.Instance.GetShieldLevelValue);
        }

        // Marks the current fish map as unlocked in saved data when a round starts.
        GameDataManager.setGameMapLevel(GameSystem.Instance.GetCurrentFishMap(), GlobalDefination.GameMapLevel.UNLOCKED);
        AudioManager.Instance.ChangeBGM(Music.MUSIC_2);
    }

    public void UpdateWeaponPowerSet()
    {
        // Both bodies carry a MineSetup, so the torpedo reuses the same sprite-setting call as the
        // mine.
        string mineSpriteName = GameSystem.Instance.GetMineSpriteNameByPowerType(m_powerType);
        string torpedoSpriteName = GameSystem.Instance.GetTorpedoSpriteNameByPowerType (m_powerType);

        m_mine.GetComponent<MineSetup> ().SetBodySprite (mineSpriteName);
        m_torpedo.GetComponent<MineSetup> ().SetBodySprite (torpedoSpriteName);
    }

    void UpdateWeaponEquip()
    {
        PowerSystem.Instance.CreatePower(m_powerType);
    }

    void UpdateMineSpriteLevel()
    {
        GameSystem.Instance.PowerLevel = GameSystem.Instance.GetMineSpriteLevelByPowerType(m_powerType);
    }

    void UpdateBurstBar()
    {
        // Remaining fuel as a fraction of the full tank. For example, m_burstTime 9 with 3 seconds
        // used gives (9 - 3) / 12 = 0.5.
        InGameControl.Instance.SetBurstBar ((m_burstTime - m_burstTimeCounter.GetCurrentTime ()) / MAX_BURST_TANK_DURATION);
    }

    void UpdateTailLevel()
    {
        m_mineTailLevel = GameDataManager.EngineLevel;
    }

	// Update is called once per frame
    void Update()
    {
        // Returning here also freezes the camera follow and the burst fuel check while paused.
        if (GameSystem.IsPaused) {
            return;
        }
        // The first switch handles mode transitions, depth recording and obstacle bounce. The
        // second switch below handles burst fuel, input movement and the camera.
        switch (m_playMode) {
            case GlobalDefination.PlayerPlayMode.ON_OBSTACLE_COLLIDE:
                break;
            case GlobalDefination.PlayerPlayMode.SPEED_BURST:
                // The launch ends when the mine's bottom edge (y minus half the sprite height)
                // reaches the burst depth limit, or when the mine passes below the depth of
                // m_speedBoost meters.
                if (m_transform.position.y - m_mine.GetComponent<MineSetup>().GetBody.Gettk2dSpriteSize().y / 2.0f <= LevelControlManager.Instance.GetMeterLimitByBurstEquipped() || m_transform.position.y < LevelControlManager.Instance.GetPosByMeter (m_speedBoost)) {
                    m_rocketLauncherMode = false;

                    m_killingWave.startWave ();
                    setInvincible();
                    AudioManager.Instance.StopLoopSound(LoopAudio.SFX_LOOP_BOOST_LAUNCHER);

                    // The sprite rotation is reset only when the mine is not mid-bounce; an active
                    // bounce recovers through its own timed callback.
                    if (m_mineBehaviorMode == GlobalDefination.MineBehaviorMode.NONE) {
                        RecoverBackFromStunned();
                    }

                    GetCurrentSprite.GetComponent<MineSetup>().PlayEndBurst();

                    // Switching to DIVE and returning skips the rest of this frame, so movement
                    // resumes next frame at the dive speed.
                    SetMode (GlobalDefination.PlayerPlayMode.DIVE);
                    UpdateTinyMine ();
                    return;
                }
            
                switch (m_mineBehaviorMode) {
                    case GlobalDefination.MineBehaviorMode.NONE:
                        break;
                    case GlobalDefination.MineBehaviorMode.ON_OBSTACLE_COLLIDE:
                    // Same bounce as in DIVE, except the distance is multiplied by 1.0 here, so
                    // the offset does not shrink while launching.
                    float bounceAngle = m_bounceAngle;
                    m_bounceDistance *= 1.0f;
                    Vector3 bounceObstaclePos = m_bounceGameObjectCollide.transform.position;
                    // The angle is negated so the offset points downward. For example, angle 60
                    // and distance 1 give x = cos(-60°) = 0.5 and y = sin(-60°) = -0.87. Angles
                    // from OnCollideObstacle of 30 to 90 push right, and 90 to 150 push left.
                    bounceObstaclePos.x = Mathf.Cos (-bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;
                    bounceObstaclePos.y = Mathf.Sin (-bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;

                    m_obstacleBoundMePos = bounceObstaclePos;

                    Vector3 newPos = m_transform.position;
                    // The current x is clamped inside the boundaries, inset by a full sprite
                    // width, before the bounce offset is added.
                    newPos.x = Mathf.Max (LevelControlManager.Instance.BoundaryLeft + GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x = Mathf.Min (LevelControlManager.Instance.BoundaryRight - GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x += m_obstacleBoundMePos.x;
                    newPos.y += m_obstacleBoundMePos.y;
                    m_transform.position = newPos;

                    // Sets Apply on the PunchRotation component that OnCollideObstacle added to
                    // the current sprite.
                    m_punchRotationComponent.Apply = true;
                        break;
                }

                UpdateMeter ();
                // Depth in whole meters, truncated, saved for the current game's results.
                GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame = (int)LevelControlManager.Instance.GetCurrentMeterByPos (m_transform.position.y);
            break;
            case GlobalDefination.PlayerPlayMode.DIVE:
                UpdateMeter();
                GameDataManager.DataCurrentGame.DepthMeterReachCurrentGame = (int)LevelControlManager.Instance.GetCurrentMeterByPos(m_transform.position.y);

                // Both sides are truncated to integers. For example, a bottom edge at -101.2 gives
                // -101 + 1 = -100, which meets a limit of -100; a bottom edge at -99.3 gives -98
                // and does not. Reaching the limit hands control to the REACH_LIMIT tutorial step.
                if ((int)(m_transform.position.y - m_mine.GetComponent<MineSetup>().GetBody.Gettk2dSpriteSize().y / 2.0f) + 1 <= (int)LevelControlManager.Instance.GetMeterLimitByBurstEquipped()) {
                    // Pause the game...
                    TutorialSystem.CheckTutorialStepIsLocked (TutorialSystem.TutorialStep.REACH_LIMIT, 
                        onComplete: (() => {
                        GameSystem.setPause (true);
                    }),
                        onActivateStart: (() => {
                        GameSystem.setResume (true);
                        // Burst is turned off while still in DIVE, so the end-burst animation
                        // plays on the mine before SetMode swaps in the torpedo.
                        SetBurstMode (false);
                        SetMode (GlobalDefination.PlayerPlayMode.FLOAT);
                        SetPower (GlobalDefination.PlayerPlayMode.FLOAT);
                        UpdateMineUltimate ();
                    }));
                    return;
                }

                // A shield hit has no bounce offset; its vertical-only movement is handled in the
                // second switch.
                switch (m_mineBehaviorMode) {
                case GlobalDefination.MineBehaviorMode.NONE:
                case GlobalDefination.MineBehaviorMode.ON_SHIELD_COLLIDE:
                    break;
                case GlobalDefination.MineBehaviorMode.ON_OBSTACLE_COLLIDE:
                    float bounceAngle = m_bounceAngle;
                    // The offset shrinks 5% per frame: 1, 0.95, 0.90 and so on, about halving
                    // after 14 frames, so the push fades out.
                    m_bounceDistance *= 0.95f;
                    Vector3 bounceObstaclePos = m_bounceGameObjectCollide.transform.position;
                    bounceObstaclePos.x = Mathf.Cos (-bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;
                    bounceObstaclePos.y = Mathf.Sin (-bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;

                    m_obstacleBoundMePos = bounceObstaclePos;

                    Vector3 newPos = m_transform.position;
                    newPos.x = Mathf.Max (LevelControlManager.Instance.BoundaryLeft + GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x = Mathf.Min (LevelControlManager.Instance.BoundaryRight - GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x += m_obstacleBoundMePos.x;
                    newPos.y += m_obstacleBoundMePos.y;
                    m_transform.position = newPos;

                    m_punchRotationComponent.Apply = true;
                        break;
                }
                    
                break;
            case GlobalDefination.PlayerPlayMode.FLOAT:
                // Reaching the start height ends the round. Listeners get FINISH through SetPower
                // before SetMode applies it, and the shield is destroyed.
                if (m_transform.position.y >= LevelControlManager.m_startPosY)
                {
                    SetBubbleEffectActive(false);
                    SetPower(GlobalDefination.PlayerPlayMode.FINISH);
                    SetMode(GlobalDefination.PlayerPlayMode.FINISH);
                    if (m_mineShield != null)
                    {
                        Destroy (m_mineShield.gameObject);
                    }
                }

                switch (m_mineBehaviorMode) {
                case GlobalDefination.MineBehaviorMode.NONE:
                case GlobalDefination.MineBehaviorMode.ON_SHIELD_COLLIDE:
                    break;
                case GlobalDefination.MineBehaviorMode.ON_OBSTACLE_COLLIDE:
                    float bounceAngle = m_bounceAngle;
                    m_bounceDistance *= 0.95f;
                    Vector3 bounceObstaclePos = m_bounceGameObjectCollide.transform.position;
                    // Unlike the dive bounce, the angle is not negated, so a torpedo bounce pushes
                    // upward. For example, angle 60 gives y = +0.87 times the distance.
                    bounceObstaclePos.x = Mathf.Cos (bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;
                    bounceObstaclePos.y = Mathf.Sin (bounceAngle * Mathf.Deg2Rad) * m_bounceDistance;

                    m_obstacleBoundMePos = bounceObstaclePos;

                    Vector3 newPos = m_transform.position;
                    newPos.x = Mathf.Max (LevelControlManager.Instance.BoundaryLeft + GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x = Mathf.Min (LevelControlManager.Instance.BoundaryRight - GetCurrentSprite.GetComponent<MineSetup> ().GetBody.Gettk2dSpriteSize ().x, newPos.x);
                    newPos.x += m_obstacleBoundMePos.x;
                    newPos.y += m_obstacleBoundMePos.y;
                    m_transform.position = newPos;

                    m_punchRotationComponent.Apply = true;
                        break;
                }
                UpdateMeter ();
                break;
            case GlobalDefination.PlayerPlayMode.START:
                break;
            case GlobalDefination.PlayerPlayMode.FINISH:
                // The flag makes the finish coroutine start only once, even though FINISH lasts
                // several frames.
                if (!m_isFinishAnimation)
                {
                    StartCoroutine (UpdateFinishAnimation ());
                    m_isFinishAnimation = true;
                }
                break;
            case GlobalDefination.PlayerPlayMode.NONE:
                // UpdateFinishAnimation sets NONE at its end, so this is where the end popup
                // coroutine starts, once.
                UpdateMeter ();

                if (m_isFinishAnimation && !m_isEndPopUIShow)
                {
                    StartCoroutine (ShowEndPopup ());
                    m_isEndPopUIShow = true;
                }

                break;
        }

        Vector3 moveDir = Vector3.zero;
        Vector3 spriteAffectedAngle = Vector3.zero;
        float numberToCalcDeltaAngle = 0.0f;
        // Fraction of the remaining angle closed per second. At 60 fps, 15 / 60 closes a quarter
        // of the gap each frame.
        float angularMultiplier = 15.0f;

        switch (m_playMode) {
            case GlobalDefination.PlayerPlayMode.ON_OBSTACLE_COLLIDE:
                break;
            case GlobalDefination.PlayerPlayMode.DIVE:
            case GlobalDefination.PlayerPlayMode.FLOAT:
            case GlobalDefination.PlayerPlayMode.SPEED_BURST:
                // Fuel runs out when the counter passes m_burstTime. Burst then turns off, and in
                // DIVE the killing wave and brief invincibility follow.
                if (m_burstMode)
                {
                    UpdateBurstBar();
                    if (m_burstTimeCounter.GetCurrentTime() > m_burstTime)
                    {
                        SetBurstMode(false);

                        if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE) {
                            m_killingWave.startWave ();
                            setInvincible();
                        }
                    }
                }
                    
                switch (m_mineBehaviorMode) {
                case GlobalDefination.MineBehaviorMode.NONE:
                    moveDir = Vector3.zero;
                    float moveAmount = 0.0f;

                    // Horizontal movement effect
                    moveDir.x = Input.acceleration.x * 1.5f;

                    // Mini obstacle items have a speed and rotation
                    // debuff to the player equal to all minis
                    // collected's ability - in this case, 10% per item
                    // with a maximum speed debuff of 70%

                    m_miniObstacleCount = m_miniObstacleContainer.transform.childCount;
                    // Tilt is scaled by 1.5 before the mini obstacle debuff. For example, a tilt
                    // of 0.4 gives 0.6, and with 3 minis it drops by 30% to 0.42. With 9 minis the
                    // 0.9 factor is capped at 0.7.
                    moveDir.x -= (moveDir.x *
                                  Mathf.Min(m_miniObstacleCount * 0.1f, 0.7f));

                    // The value is rounded to two decimals before deltaTime is applied; it is used
                    // only for the sprite tilt target.
                    moveAmount = (float)System.Math.Round(moveDir.x, 2);

                    moveDir.y = m_ySpeed;
                    moveDir *= Time.deltaTime;
                    float targetAngle = 0.0f;
                    // A dive tilts the sprite 45 degrees per unit of movement, and a float tilts
                    // it 30 degrees the opposite way. For example, 0.5 gives 22.5 degrees in a
                    // dive and -15 in a float.
                    if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE || m_playMode == GlobalDefination.PlayerPlayMode.SPEED_BURST) {
                        targetAngle = moveAmount * 45.0f;
                    } else if (m_playMode == GlobalDefination.PlayerPlayMode.FLOAT) {
                        targetAngle = -moveAmount * 30.0f;
                    }
                    // Lerp toward the target angle
                    spriteAffectedAngle = GetCurrentSprite.transform.localEulerAngles;
                    // DeltaAngle takes the shortest way around. From 350 degrees to a target of 10
                    // it returns +20, not -340.
                    numberToCalcDeltaAngle = Mathf.DeltaAngle(spriteAffectedAngle.z, targetAngle);
                    spriteAffectedAngle.z += numberToCalcDeltaAngle * Time.deltaTime * angularMultiplier;
                    GetCurrentSprite.transform.localEulerAngles = spriteAffectedAngle;

                    // Only the horizontal part can be cancelled; the vertical speed always
                    // applies.
                    MoveWithinBoundary(ref moveDir);

                    m_transform.Translate(moveDir * m_speedMul);

                    UpdateCameraMovement(moveDir);
                        break;
                    case GlobalDefination.MineBehaviorMode.ON_OBSTACLE_COLLIDE:
                        // While bouncing, input is ignored and the Update bounce code moves the
                        // mine, so only the camera follows.
                        UpdateCameraMovement (Vector3.zero);
                        break;
                case GlobalDefination.MineBehaviorMode.ON_SHIELD_COLLIDE:
                    moveDir = Vector3.zero;

                    moveDir.y = m_ySpeed;
                    moveDir *= Time.deltaTime;

                    // Lerp toward the upright angle
                    spriteAffectedAngle = GetCurrentSprite.transform.localEulerAngles;
                    // The sprite eases back to upright while the shield slowdown is active.
                    numberToCalcDeltaAngle = Mathf.DeltaAngle(spriteAffectedAngle.z, 0.0f);
                    spriteAffectedAngle.z += numberToCalcDeltaAngle * Time.deltaTime * angularMultiplier;
                    GetCurrentSprite.transform.localEulerAngles = spriteAffectedAngle;

                    MoveWithinBoundary(ref moveDir);

                    m_transform.Translate(moveDir * m_speedMul);

                    UpdateCameraMovement(moveDir);
                        break;
                }
                    
                break;
            case GlobalDefination.PlayerPlayMode.START:
                // The camera tracks the throw tween during START.
                UpdateCameraMovement(Vector3.zero);
                break;
            case GlobalDefination.PlayerPlayMode.FINISH:
                // Snaps the tilt to zero so the caught mine is upright.
                GetCurrentSprite.transform.localEulerAngles = Vector3.zero;
                UpdateCameraMovement(Vector3.zero);
                break;
            case GlobalDefination.PlayerPlayMode.NONE:
                break;
        }


    }

    void OnClicked()
    {
        // OnClicked only ever starts the throw from NONE. UpdateThrowAnimation's own guard blocks
        // a second throw when the mode returns to NONE after the finish.
        if (GameSystem.IsPaused) {
            return;
        }
        switch (m_playMode) {
            case GlobalDefination.PlayerPlayMode.NONE:
                StartCoroutine(UpdateThrowAnimation());
                break;
        }
    }

    void OnDown()
    {
        if (GameSystem.IsPaused) {
            return;
        }
        // A burst needs an unlocked tank and fuel left. During the float speed ramp the press does
        // nothing. With no fuel left, the RUN_OUT_BURST_FUEL tutorial step is checked instead.
        switch (m_playMode)
        {
            case GlobalDefination.PlayerPlayMode.DIVE:
            case GlobalDefination.PlayerPlayMode.FLOAT:
                if (GameDataManager.BurstTankLevel != GlobalDefination.PowerLevel.LOCKED) {

                if (m_burstTimeCounter.GetCurrentTime() < m_burstTime) {
                    // For tutorial only. Only used once to trigger the function.
                    if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE) {
                        SetPower (GlobalDefination.PlayerPlayMode.DIVE);
                    }
                    if (!m_onTransitionDiveToFloat)
                    {
                        SetBurstMode(true);
                    }
                }
                else
                {
                    TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.RUN_OUT_BURST_FUEL, 
                        onComplete: (() => {
                        GameSystem.setPause(true);
                    }),
                        onActivateStart: (() => {
                        GameSystem.setResume(true);
                    }));
                }
            }
                break;
        }
    }

    void OnUp()
    {
        // Unlike OnDown, this has no pause check. Once fuel is spent, Update has already turned
        // burst off, so this only releases a burst that still has fuel.
        switch (m_playMode)
        {
            case GlobalDefination.PlayerPlayMode.DIVE:
            case GlobalDefination.PlayerPlayMode.FLOAT:
                if (!IsBurstTimeFinished() && !m_onTransitionDiveToFloat)
                {
                    SetBurstMode(false);
                }
                break;
        }
    }

    void OnRelease()
    {
        if (GameSystem.IsPaused) {
            return;
        }
    }

    /// <summary>
    /// The timings chain together. The attack animation plays for 0.6 seconds, then the mine
    /// appears 4 units below the character and tweens to y = -14.5 in 0.3 seconds. The splash
    /// follows after 0.1 seconds, and 0.1 seconds later the dive or launch begins.
    /// </summary>
    IEnumerator UpdateThrowAnimation()
    {
        if (!m_isPlayAnimationStarted)
        {
            m_isPlayAnimationStarted = true;
            yield return null;

            m_playerChar.GetComponent<PlayerChar>().PlayAttack();
            yield return new WaitForSeconds(0.6f);

            GetCurrentSprite.SetActive(true);

            AudioManager.Instance.PlaySoundEffect(Audio.SFX_THROW_MINE);

            Vector3 spawnPos = m_playerChar.transform.position;
            spawnPos.y -= 4.0f;
            // Keeps the mine's own z so it stays on its depth layer rather than the character's.
            spawnPos.z = m_transform.position.z;

            m_transform.position = spawnPos;

            GetCurrentSprite.GetComponent<MineSetup>().SetTweenScale(0.5f, 1.0f, 0.5f);

            SetMode(GlobalDefination.PlayerPlayMode.START);

            Vector3 moveToPos = m_transform.position;
            moveToPos.y = -14.5f;
            Holoville.HOTween.HOTween.To(m_transform, 0.3f, "position", moveToPos);

            yield return new WaitForSeconds(0.1f);

            AudioManager.Instance.PlaySoundEffect(Audio.SFX_MINE_DROP_WATER);
            EffectSystem.Instance.CreatePlayerDropWaterEffect(m_transform.gameObject);

            yield return new WaitForSeconds(0.1f);

            // A positive boost launches in SPEED_BURST; otherwise the mine dives at normal speed.
            if (m_speedBoost > 0.0f)
            {
                SetMode(GlobalDefination.PlayerPlayMode.SPEED_BURST);
                
                m_rocketLauncherMode = true;
                AudioManager.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_BOOST_LAUNCHER);
            }
            else
            {
                SetMode(GlobalDefination.PlayerPlayMode.DIVE);
            }

            SetBubbleEffectActive(true);
            yield return new WaitForSeconds(0.2f);
            // The tiny mine scale is applied here only without a boost. With a boost, the end of
            // SPEED_BURST in Update applies it.
            if (GameSystem.Instance.BoostType == GlobalDefination.BoostLayer.NONE)
            {
                UpdateTinyMine ();
            }

            m_isStartPlaying = true;
        }
    }

    /// <summary>
    /// The sequence is: lift the body to y = 0, turn the character toward the mine, slide the
    /// character under it, show the mine instead of the torpedo, play the keep animation, then
    /// enter NONE and hide the mine. Entering NONE lets Update start ShowEndPopup.
    /// </summary>
    IEnumerator UpdateFinishAnimation()
    {
        AudioManager.Instance.PlaySoundEffect(Audio.SFX_CATCH_MINE);
        AudioManager.Instance.PlaySoundEffect(Audio.SFX_MINE_UP_WATER);

        AudioManager.Instance.StopLoopSound(LoopAudio.SFX_LOOP_BOOST_LAUNCHER);

        yield return null;

        Vector3 moveToPos = m_transform.position;
        moveToPos.y = 0.0f;
        Holoville.HOTween.HOTween.To(m_transform, 0.4f, "position", moveToPos);

        if (m_transform.position.x > m_playerChar.transform.position.x)
        {
            Vector3 playerCharLocalScale = m_playerChar.transform.localScale;
            // Taking -Abs forces a negative x scale whatever its current sign. Nothing here sets
            // it back when the mine is to the left.
            playerCharLocalScale.x = -Mathf.Abs(playerCharLocalScale.x);
            m_playerChar.transform.localScale = playerCharLocalScale;
        }

        iTween.MoveTo(m_playerChar, iTween.Hash("x", m_transform.position.x, "time", 0.2f, "easetype", iTween.EaseType.easeInOutSine, "delay", 0.1f));

        // In FINISH, GetCurrentSprite already returns the mine, so the scale tween and punch
        // removal below act on the mine that is now shown.
        SetTorpedo(false);
        RemoveBounceEffect();

        GetCurrentSprite.GetComponent<MineSetup>().SetTweenScale(1.0f, 0.7f, 1.0f);

        yield return new WaitForSeconds(0.3f);

        m_playerChar.GetComponent<PlayerChar>().PlayerKeep();
        
        SetMode(GlobalDefination.PlayerPlayMode.NONE);

        yield return new WaitForSeconds(0.1f);

        m_mine.SetActive(false);
    }

    /// <summary>
    /// Each 0.1 second step adds 1.4 / 60 ≈ 0.023. A float speed of 0.7 therefore takes 30 steps,
    /// about 3 seconds. A float speed of zero or less skips the loop. The final assignment removes
    /// any overshoot.
    /// </summary>
    IEnumerator SlowMotionOnStartFloat()
    {
        m_onTransitionDiveToFloat = true;
        m_ySpeed = 0.0f;

        while (m_ySpeed < m_floatSpeed)
        {
            m_ySpeed += (1.0f / 60.0f) * 1.4f;   // a frame at the game's 60 fps (GameSystem), whatever the device runs at
            yield return new WaitForSeconds(0.1f);
        }

        m_ySpeed = m_floatSpeed;
        m_onTransitionDiveToFloat = false;
    }

    /// <summary>
    /// Notifies listeners with a given mode without changing m_playMode, which lets callers
    /// announce FLOAT, FINISH or ON_FISH_COLLIDE as events.
    /// </summary>
    void SetPower(GlobalDefination.PlayerPlayMode mode) {
        if (m_onChangedMode != null) {
            m_onChangedMode(mode, m_burstMode);
        }
    }

    /// <summary>
    /// Burst changes reuse the mode-change event. In DIVE, the tiny mine scale also follows the new
    /// burst state.
    /// </summary>
    void OnBurstModeTriggerPower() {
        if (m_onChangedMode != null) {
            m_onChangedMode(m_playMode, m_burstMode);
        }
        if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE) {
            UpdateTinyMine();
        }
    }

    /// <summary>
    /// Listeners are notified before the per-mode setup below, so they see the new mode and burst
    /// flag while m_ySpeed still holds its old value.
    /// </summary>
    public void SetMode(GlobalDefination.PlayerPlayMode mode)
    {
        m_playMode = mode;

        if (m_onChangedMode != null) {
            m_onChangedMode(m_playMode, m_burstMode);
        }

        switch (m_playMode)
        {
            case GlobalDefination.PlayerPlayMode.DIVE:
            SetTorpedo(false);
                // This reads GetCurrentSpeed after m_playMode is already DIVE, so it yields the
                // burst speed when bursting and the diving speed otherwise.
                m_ySpeed = GetCurrentSpeed;
                m_playerCurrentMode = m_playMode;

                TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.TILT_AVOID_MOBFISH, 
                    onComplete: (() => {
                    GameSystem.setPause(true);
                }),
                    onActivateStart: (() => {
                    GameSystem.setResume(true);
                }));
                break;
            case GlobalDefination.PlayerPlayMode.FLOAT:
                // The ramp, arm move and eel switch run only when the torpedo is not already
                // showing, so repeated FLOAT calls do not restart them.
                if (!m_torpedo.activeSelf)
                {
                    StartCoroutine(SlowMotionOnStartFloat());
                    if (m_frozenArmSpawn.m_isArmOpening)
                    {
                        m_frozenArmSpawn.transform.parent = m_torpedoPowerContainer.transform;
                        m_frozenArmSpawn.setFloatMode();
                    }
                    m_blueHoleSpawn.switchToTorpedo();
                }

                SetTorpedo(true);
                SetBubbleEffectActive(true);
                AudioManager.Instance.ChangeBGM(Music.MUSIC_3);
                AudioManager.Instance.PlaySoundEffect(Audio.SFX_MINE_TRANSFORM_TO_TORPEDO);
                EffectSystem.Instance.CreateOnTransformTorpedoEffect(m_transform.position);

                m_playerCurrentMode = m_playMode;

                // Starts the delayed torpedo tutorial prompts.
                StartCoroutine(TutorialControlTorpedo());
                break;
            case GlobalDefination.PlayerPlayMode.START:
                break;

            case GlobalDefination.PlayerPlayMode.FINISH:
                break;

            case GlobalDefination.PlayerPlayMode.NONE:
                break;

            case GlobalDefination.PlayerPlayMode.SPEED_BURST:
                m_playerCurrentMode = m_playMode;
                SetTorpedo(false);
            // A speed burst falls 2.5 times faster than a normal dive burst.
            m_ySpeed = m_burstSpeed * 2.5f;
            GetCurrentSprite.GetComponent<MineSetup>().PlayStayBurst();
                break;
        }
    }

    IEnumerator TutorialControlTorpedo()
    {
        // Waits one second after the torpedo appears. The leftover-burst prompt follows only if
        // fuel remains.
        yield return new WaitForSeconds(1.0f);
        TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.CONTROL_TORPEDO_TO_KILL, 
            onComplete: (() => {
            GameSystem.setPause(true);
        }),
            onActivateStart: (() => {
            GameSystem.setResume(true);
        }));

        if (m_burstTimeCounter.GetCurrentTime() < m_burstTime)
        {
            TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.PRESS_HOLD_USE_RAMAINDER_BURST_DURING_TORPEDO, 
                onComplete: (() => {
                GameSystem.setPause(true);
            }),
                onActivateStart: (() => {
                GameSystem.setResume(true);
            }));
        }
    }

    public void SetTorpedo(bool state)
    {
        if (state)
        {
            m_mine.SetActive(false);
            m_torpedo.SetActive(true);
        }
        else
        {
            m_mine.SetActive(true);
            m_torpedo.SetActive(false);
        }
    }

    /// <summary>
    /// Turning burst on starts the fuel timer and sets the burst speed for the mode. Turning it off
    /// stops the timer and restores the normal speed. Any mode other than DIVE uses the float
    /// speeds. In debug mode the timer is left untouched, so fuel is never spent.
    /// </summary>
    public void SetBurstMode(bool status)
    {
        m_burstMode = status;
        if (m_burstMode)
        {
            if (!m_debug)
            {
                m_burstTimeCounter.StartTimer();
                // Each press costs at least one second at once. A 6 second tank allows at most 6
                // quick taps.
                m_burstTimeCounter.AddToCurrentTime(1.0f);
            }
            if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
            {
                m_ySpeed = m_burstSpeed;
                AudioManager.Instance.PlaySoundEffect(Audio.SFX_DIVE_BURST);
            }
            else
            {
                m_ySpeed = m_floatBurstSpeed;
                AudioManager.Instance.PlaySoundEffect(Audio.SFX_FLOAT_BURST);
            }

            AudioManager.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_BOOST_LAUNCHER);

            if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
            {
                GetCurrentSprite.GetComponent<MineSetup>().PlayStayBurst();
            }
        }
        else
        {
            if (!m_debug)
            {
                m_burstTimeCounter.StopTimer();
            }
            if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
            {
                m_ySpeed = m_divingSpeed;
            }
            else
            {
                m_ySpeed = m_floatSpeed;
            }

            AudioManager.Instance.StopLoopSound(LoopAudio.SFX_LOOP_BOOST_LAUNCHER);

            GetCurrentSprite.GetComponent<MineSetup>().PlayEndBurst();
        }
        // Runs last so listeners see the updated m_burstMode.
        OnBurstModeTriggerPower();
    }



    /// <summary>
    /// Starts a stun-and-bounce. The angle is 30 to 90 degrees when the obstacle is level or to the
    /// left, and 90 to 150 when it is to the right, so the Update bounce pushes the mine away from
    /// it. The explosion effect sits one mine width toward the obstacle.
    /// </summary>
    public void OnCollideObstacle(GameObject go) {
        m_bounceGameObjectCollide = go;
        m_bounceDistance = 1.0f;
        m_bounceAngle = UnityEngine.Random.Range(30.0f, 90.0f);

        Vector3 rocketEffectPos = m_transform.position;
        if (m_bounceGameObjectCollide.transform.position.x > m_transform.position.x)
        {
            m_bounceAngle = UnityEngine.Random.Range(90.0f, 150.0f);
            rocketEffectPos.x += getWidth;
        }
        else
        {
            rocketEffectPos.x -= getWidth;
        }

        EffectSystem.Instance.CreateRocketExplosionEffect(rocketEffectPos);
        m_mineBehaviorMode = GlobalDefination.MineBehaviorMode.ON_OBSTACLE_COLLIDE;

        // Both bodies are zeroed, so whichever one shows later starts upright.
        m_mine.transform.localEulerAngles = Vector3.zero;
        m_torpedo.transform.localEulerAngles = Vector3.zero;

        // PunchRotation is added only if missing. RemoveBounceEffect destroys it in the finish
        // animation.
        if (GetCurrentSprite.GetComponent<PunchRotation>() == null) {
            m_punchRotationComponent = GetCurrentSprite.AddComponent<PunchRotation>();
        }
        // A dive hit passes 180 degrees to PunchRotation.Init, and any other mode passes 90.
        if (m_playerCurrentMode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            m_punchRotationComponent.Init (new Vector3 (0.0f, 0.0f, 180.0f));
        } else {
            m_punchRotationComponent.Init (new Vector3 (0.0f, 0.0f, 90.0f));
        }

        float animationDuration = 0.5f;
        // A new hit during a stun re-inits the existing timer instead of adding a second one.
        if (m_repeatCoroutine != null)
        {
            m_repeatCoroutine.Init(animationDuration, animationDuration);
        }
        else
        {
            m_repeatCoroutine = (RepeatCoroutine)gameObject.AddComponent(typeof(RepeatCoroutine));
            m_repeatCoroutine.Init(animationDuration, animationDuration);
            // The callback is subscribed only when the component is created. A reused component
            // keeps its subscription, so recovery is not wired up twice.
            m_repeatCoroutine.m_onCallback += RecoverBackFromStunned;
        }

        // Any obstacle hit resets the combo.
        LevelControlManager.Instance.Combo.ResetCombo ();

    }

    void RecoverBackFromStunned()
    {
        // Destroying the component ends the stun timer. Once the destroy completes, Unity's null
        // check reports the field as null, so the next hit adds a fresh component.
        if (m_repeatCoroutine != null) {
            Destroy(m_repeatCoroutine);
        }

        GetCurrentSprite.transform.localEulerAngles = Vector3.zero;
        m_mineBehaviorMode = GlobalDefination.MineBehaviorMode.NONE;
    }

    void RemoveBounceEffect()
    {
        if (GetCurrentSprite.GetComponent<PunchRotation>() != null) {
            Destroy(GetCurrentSprite.GetComponent<PunchRotation>());
        }
    }

    /// <summary>
    /// Outcomes depend on the mode. In DIVE a fish hit is survived by burst, invincibility, the
    /// shield or a revive, and otherwise switches to torpedo. In FLOAT and SPEED_BURST every fish
    /// dies. Obstacles bounce the mine, except during the rocket launch, when they die. Items
    /// trigger their map effect. Debug mode ignores all hits.
    /// </summary>
    public void OnCreatureCollide(FishCreature creature) {
        if (m_debug) {
            return;
        }
        ObjectIdentity identity = creature.m_identityObj.Identity;

        switch (m_playMode)
        {
            case GlobalDefination.PlayerPlayMode.DIVE:
                if (identity == ObjectIdentity.OBSTACLE)
                {
                    // Bounces the mine and then reports the hit to the obstacle itself.
                    OnCollideObstacle(creature.gameObject);
                    ((ObstacleCreature)creature).OnCollideWithPlayer(gameObject);
                }
                else if (identity == ObjectIdentity.FISH)
                {
                    if (m_burstMode)
                    {
                        creature.Dead();

                        if (m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
                        {
                            SetPower(GlobalDefination.PlayerPlayMode.ON_FISH_COLLIDE);
                        }
                    }
                    else if(m_isInvincible)
                    {
                        creature.Dead();
                    }
                    else
                    {
                        // The shield absorbs the hit. It spends one layer, grants brief
                        // invincibility, clears creatures ahead, slows the dive for half a second,
                        // and kills the fish that hit.
                        if (m_mineShield != null && m_mineShield.Tankable)
                        {
                            m_mineShield.Tanking();
                            setInvincible();
                            if (m_onRevive != null) {
                                m_onRevive();
                            }
                            BoomFrontCreatureWithLine();
                            StartCoroutine(MakeItSlowMotion());
                            creature.Dead();
                            UpdateMineUltimate();
                        }
                        else
                        {
                            // A revive is offered only when the feature is unlocked, no offer is
                            // pending, and the limit is not reached. The flag is set here, so the
                            // next check skips the torpedo switch.
                            if (GameSystem.Instance.CheckIsRecoverFeatureUnlock() && !m_isAskingRevive && m_reviveCount < GlobalDefination.REVIVE_MAX_COUNT)
                            {
                                m_isAskingRevive = true;
                                EffectSystem.Instance.CreatePreTransformTorpedoEffect(m_transform.position);
                                AudioManager.Instance.PlaySoundEffect(Audio.SFX_HIT_REVIVE);
                                GameSystem.setPause(false);
                                StartCoroutine(showRevivePopUp(creature));   
                            }
                            // When no revive is pending, the hit ends the dive and the mine
                            // becomes a torpedo heading up.
                            if (!m_isAskingRevive)
                            {
                                EffectSystem.Instance.CreatePreTransformTorpedoEffect(m_transform.position);
                                SwitchToTorpedoMode(creature);
                            }
                        }
                    }
                }
                else if (identity == ObjectIdentity.ITEM)
                {
                    ActivateItemEffect ((ItemCreature) creature, m_playMode);
                }
                break;
            case GlobalDefination.PlayerPlayMode.FLOAT:
            case GlobalDefination.PlayerPlayMode.SPEED_BURST:
                if (identity == ObjectIdentity.OBSTACLE)
                {
                    // During the rocket launch, obstacles are destroyed instead of bouncing the
                    // mine.
                    if (m_rocketLauncherMode) {
                        creature.Dead ();
                    } else {
                        OnCollideObstacle(creature.gameObject);
                        ((ObstacleCreature) creature).OnCollideWithPlayer(gameObject);
                    }
                }
                else if (identity == ObjectIdentity.FISH)
                {
                    creature.Dead();
                    SetPower(GlobalDefination.PlayerPlayMode.ON_FISH_COLLIDE);
                }
                else if (identity == ObjectIdentity.ITEM)
                {
                    ActivateItemEffect ((ItemCreature) creature, m_playMode);
                }
                break;
        }
    }
    /// <summary>
    /// The popup opens 0.2 seconds after the hit. Accepting spends a revive, grants invincibility,
    /// kills the fish, fires the blaster and resets the combo. Cancelling switches to torpedo, as a
    /// hit without revive would.
    /// </summary>
    IEnumerator showRevivePopUp(FishCreature go) {
        yield return new WaitForSeconds(0.2f);
        popupRevive = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.REVIVE, GlobalDefination.PopInsertType.IMMEDIATE, 
            GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopupRevive;
        popupRevive.SetCallback (() => {
            m_isAskingRevive = false;
            m_reviveCount++;
            setInvincible ();
            go.Dead ();
            m_blasterWave.startBlaster (5.0f, m_transform.position, true);
            LevelControlManager.Instance.Combo.ResetCombo ();

            if (m_onRevive != null) {
                m_onRevive ();
            }

            if (m_mineBehaviorMode == GlobalDefination.MineBehaviorMode.NONE) {
                RecoverBackFromStunned ();
            }

        }, cancel: () => {
            m_isAskingRevive = false;
            SwitchToTorpedoMode (go);
        });

        // The price grows with each use: the first revive costs one REVIVE_GEM_FACTOR, the second
        // costs two.
        popupRevive.SetReviveValue ((m_reviveCount + 1) * GlobalDefination.REVIVE_GEM_FACTOR);
        // Tells the popup this is the final offer once the next revive would reach
        // REVIVE_MAX_COUNT.
        popupRevive.SetLastTime ((m_reviveCount + 1 >= GlobalDefination.REVIVE_MAX_COUNT));

    }

    /// <summary>
    /// Half the diving speed for 0.5 seconds, with movement limited to vertical. Afterwards the
    /// speed is restored by mode and burst state, as GetCurrentSpeed would give it.
    /// </summary>
    IEnumerator MakeItSlowMotion()
    {
        m_ySpeed = m_divingSpeed / 2.0f;
        m_mineBehaviorMode = GlobalDefination.MineBehaviorMode.ON_SHIELD_COLLIDE;

        yield return new WaitForSeconds(0.5f);
        if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            if (m_burstMode)
            {
                m_ySpeed = m_burstSpeed;
            }
            else
            {
                m_ySpeed = m_divingSpeed;
            }
        }
        else
        {
            if (m_burstMode)
            {
                m_ySpeed = m_floatBurstSpeed;
            }
            else
            {
                m_ySpeed = m_floatSpeed;
            }
        }
        m_mineBehaviorMode = GlobalDefination.MineBehaviorMode.NONE;
    }
    /// <summary>
    /// Same order as reaching the depth limit: burst off while still in DIVE, then FLOAT, then
    /// listeners, then the colliding fish dies and the ultimate fires.
    /// </summary>
    void SwitchToTorpedoMode(FishCreature go) {
        SetBurstMode(false);
        SetMode(GlobalDefination.PlayerPlayMode.FLOAT);
        SetPower(GlobalDefination.PlayerPlayMode.FLOAT);
        go.Dead();
        UpdateMineUltimate();
    }


    public void SetBubbleEffectActive(bool status)
    {
        GetCurrentSprite.GetComponent<MineSetup>().SetBubbleActive(status);
    }

    public float YSpeed
    {
        get
        {
            return m_ySpeed;
        }
    }

    
    /// <summary>
    /// Uses a strict comparison, so a counter exactly equal to m_burstTime still counts as fuel
    /// left.
    /// </summary>
    bool IsBurstTimeFinished()
    {
        if (m_burstTimeCounter.GetCurrentTime() > m_burstTime)
        {
            return true;
        }

        return false;
    }

    private void MoveWithinBoundary(ref Vector3 dir)
    {
        // Looks one step ahead using half the mine width. For example, x = 4.5, width 1 and a step
        // of 0.1 give 4.5 + 0.5 + 0.1 = 5.1, which passes a right boundary of 5. The whole
        // horizontal step is then dropped rather than shortened.
        if (m_transform.position.x + getWidth / 2.0f + dir.x * m_speedMul > LevelControlManager.Instance.BoundaryRight ||
            m_transform.position.x - getWidth / 2.0f + dir.x * m_speedMul < LevelControlManager.Instance.BoundaryLeft)
        {
            dir.x = 0.0f;
        }
    }
        
    private void UpdateCameraMovement(Vector3 dir)
    {
        Vector3 newCameraPos = new Vector3(m_transform.position.x, m_transform.position.y, m_followCameraTransform.position.z);

        // Vertical offset of the camera from the player.
        float cameraOffsetY = 12.0f;

        // In a dive the camera target sits 12 units below the mine, so the view leads the descent.
        // Otherwise it sits 12 above. Near the bottom of the level the vertical target freezes at
        // the camera's current height.
        switch (m_playMode)
        {
            case GlobalDefination.PlayerPlayMode.DIVE:
            case GlobalDefination.PlayerPlayMode.SPEED_BURST:
                newCameraPos.y = m_transform.position.y - cameraOffsetY;
                if (Mathf.Abs(m_followCameraTransform.position.y) - LevelControlManager.Instance.GetBottomExtendGapForBackground > Mathf.Abs(LevelControlManager.Instance.GetMaxLevelHeight()) - ScreenManager.Instance.Height / 2.0f) 
                {
                    newCameraPos.y = m_followCameraTransform.position.y;
                }
                break;
            default:
                newCameraPos.y = m_transform.position.y + cameraOffsetY;
                if (Mathf.Abs(LevelControlManager.Instance.GetMaxLevelHeight()) - Mathf.Abs(m_transform.position.y) + cameraOffsetY < ScreenManager.Instance.Height / 2.0f)
                {
                    newCameraPos.y = m_followCameraTransform.position.y;
                }

                break;
        }
        // Keeps the screen edge from passing the level boundary. For example, with BoundaryRight
        // 10, screen width 8 and the mine at x = 7, 7 + 4 = 11 > 10, so the camera x becomes 6.
        if (m_transform.position.x + ScreenManager.Instance.Width / 2.0f > LevelControlManager.Instance.BoundaryRight)
        {
            newCameraPos.x = LevelControlManager.Instance.BoundaryRight - ScreenManager.Instance.Width / 2.0f;
        }
        else if (m_transform.position.x - ScreenManager.Instance.Width / 2.0f < LevelControlManager.Instance.BoundaryLeft)
        {
            newCameraPos.x = LevelControlManager.Instance.BoundaryLeft + ScreenManager.Instance.Width / 2.0f;
        }

        // Eases toward the target. At 60 fps, deltaTime * 4 ≈ 0.067, so about 7% of the gap closes
        // each frame.
        m_followCameraTransform.position = Vector3.Lerp(m_followCameraTransform.position, newCameraPos, Time.deltaTime * 4.0f);
    }

    void UpdateMeter()
    {
        InGameControl.Instance.SetSeaZoneMeterText (LevelControlManager.Instance.GetCurrentMeterByPos(m_transform.position.y));
    }

    #region Getters - Universal properties
    /// <summary>
    /// Always measures the mine, even when the torpedo is showing.
    /// </summary>
    public float getWidth
    {
        get
        {
            return m_mine.GetComponent<MineSetup>().Width;
        }
    }

    public float getHeight
    {
        get
        {
            return m_mine.GetComponent<MineSetup>().Height;
        }
    }

    public bool GetBurstMode
    {
        get
        {
            return m_burstMode;
        }
    }

    /// <summary>
    /// Only FLOAT returns the torpedo. START, SPEED_BURST, DIVE, FINISH and NONE all return the
    /// mine.
    /// </summary>
    public GameObject GetCurrentSprite
    {
        get
        {
            if(m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
            {
                return m_torpedo;
            }
            else
            {
                return m_mine;
            }
        }
    }

    public GameObject GetCurrentPowerContainer
    {
        get
        {
            if (m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
            {
                return m_torpedoPowerContainer;
            }
            else
            {
                return m_minePowerContainer;
            }
        }
    }

    /// <summary>
    /// Returns the last active movement mode, not m_playMode, so it still reads DIVE, FLOAT or
    /// SPEED_BURST during START, FINISH or NONE.
    /// </summary>
    public GlobalDefination.PlayerPlayMode CurrentPlayMode
    {
        get
        {
            return m_playerCurrentMode;
        }
    }

    /// <summary>
    /// Every mode other than DIVE falls to the float speeds.
    /// </summary>
    public float GetCurrentSpeed
    {
        get
        {
            if (m_burstMode)
            {
                if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
                {
                    return m_burstSpeed;
                }
                else
                {
                    return m_floatBurstSpeed;
                }
            }
            else
            {
                if (m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
                {
                    return m_divingSpeed;
                }
                else
                {
                    return m_floatSpeed;
                }
            }
        }
    }
    #endregion

        /// <summary>
        /// Every item dies and clears creatures ahead. The item's map id then selects the effect:
        /// HAZARD fires bullets, FROZEN opens the arm, BLUEHOLE starts the eel, and any other map
        /// refuels.
        /// </summary>
        protected void ActivateItemEffect(ItemCreature _item, GlobalDefination.PlayerPlayMode _playMode) {

            _item.Dead ();
            BoomFrontCreatureWithLine ();
            switch (_item.m_mapId) {
            default:
            // With no tank, the item still dies but gives no fuel.
            if (m_burstTime == 0) {
                return;
            }
            // Below the cap, the tank grows by 3 seconds and can end above the cap; for example,
            // 11 becomes 14. At or above the cap, 3 used seconds are refunded instead.
            if (m_burstTime < MAX_BURST_TANK_DURATION) {
                m_burstTime += 3.0f;
            } else {
                m_burstTimeCounter.AddToCurrentTime(-3.0f);
            }
            UpdateBurstBar ();
            EffectSystem.Instance.CreateFuelConsumeEffect(_item.transform.position, InGameControl.Instance.m_burstBar.transform.position);
                break;
            case GlobalDefination.GameMap.HAZARD:

                m_hazardBulletSpawn.transform.position = m_transform.position;
                m_hazardBulletSpawn.startHazardBullet();

                break;
            case GlobalDefination.GameMap.FROZEN:
                // The arm is parented to the container of the body now in play.
                if (m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
                {
                    m_frozenArmSpawn.transform.parent = m_torpedoPowerContainer.transform;
                    m_frozenArmSpawn.setFloatMode();
                }
                else
                {
                    m_frozenArmSpawn.transform.parent = m_minePowerContainer.transform;
                    m_frozenArmSpawn.setDiveMode();
                }
                // While bursting with the tiny mine boost, the arm starts at full scale to match
                // the mine's full-size burst.
                if (m_burstMode && GameSystem.Instance.TinyMineLevel != GlobalDefination.BoostLayer.NONE)
                {
                    m_frozenArmSpawn.transform.localScale = Vector3.one;
                }
                m_frozenArmSpawn.transform.localEulerAngles = Vector3.zero;

                m_frozenArmSpawn.StartArm();
                break;
            case GlobalDefination.GameMap.BLUEHOLE:

                m_blueHoleSpawn.startEelEffect();

                break;
            }
        }
    
    /// <summary>
    /// Lowers the music, waits 0.3 seconds, then settles daily and fish missions. It then polls
    /// every 0.1 seconds until no mission popup is showing before opening the end game popup.
    /// </summary>
    IEnumerator ShowEndPopup()
    {
        AudioManager.Instance.TuneDownBgm(0.3f);
        yield return new WaitForSeconds(0.3f);
        GlobalDefination.GameMap currentFishMap = GameSystem.Instance.GetCurrentFishMap();

        PlayerGameInfoUI.Instance.TweenIn();
        
        if (GameSystem.Instance.IsDailyMissionUnlocked())
        {
            //----------------------Daily mission check-----------------------------------
            Dictionary<string, int> fishCurGame = GameDataManager.DataCurrentGame.FishListDataCurrentGame;
            // Progress is added only while the daily mission is not yet done, so a finished
            // mission stops counting.
            DailyMissionRecord dailyMissionRecord = GameDataManager.Mission.GetDailyMission();
            if (!GameDataManager.Mission.GetIsDailyMissionDone()) {
                switch(dailyMissionRecord.m_type)
                {
                case GlobalDefination.DailyMissionType.FISH:
                    if(fishCurGame.ContainsKey(dailyMissionRecord.m_fishTypeForFishMission))
                    {
                            GameDataManager.Mission.AddDailyMission (fishCurGame [dailyMissionRecord.m_fishTypeForFishMission]);
                    }
                    break;
                    case GlobalDefination.DailyMissionType.WEAPON:
                    GlobalDefination.PowerType dailyMissionWeaponType = dailyMissionRecord.m_powerTypeForWeaponMission;
                    if(dailyMissionWeaponType == m_powerType)
                    {
                            int _fishKilled = 0;
                            // Sums every fish count in the dictionary, so a weapon mission counts
                            // all fish killed this game.
                            for (int i = 0; i < fishCurGame.Count; i++) {
                                _fishKilled += fishCurGame.Values.ElementAt (i);
                            }
                            GameDataManager.Mission.AddDailyMission (_fishKilled);
                    }
                    break;
                }
            }

            // The popup and quest count fire only when the mission became done during this game,
            // not when it was already done before.
            if (!GameDataManager.Mission.GetIsDailyMissionCompletedOnPreviousGame () && GameDataManager.Mission.GetIsDailyMissionDone()) {
                GameDataManager.Mission.ShowDailyMissionPopup (true);

                GameDataManager.QuestCount ++;

                AchievementSystem.Instance.AddAchievement (AchievementType.QUEST_COUNT, 1, GameDataManager.QuestCount);
            }
        }
        //-------------------Specific Fish mission check------------------------------
        List<FishData> fishMissionCurGame = GameDataManager.DataCurrentGame.FishListMissionDataCurrentGame;
        // Records each mission fish caught this game against the current map and its rarity.
        for (int i = 0; i < fishMissionCurGame.Count; i++) {
            string keyFish = fishMissionCurGame[i].sprite_name;
            GlobalDefination.FishRarity rarity = fishMissionCurGame[i].type;
            GameDataManager.Mission.AddMissionFish (keyFish, currentFishMap, rarity);
        }
        
        int missionCompleteCount = 0;

        // Each finished rarity queues its own popup, so one game can complete up to three
        // missions.
        if (GameDataManager.Mission.GetIsMissionDone(currentFishMap, GlobalDefination.FishRarity.RARE)) {
            ShowMissionPopup (currentFishMap, GlobalDefination.FishRarity.RARE);
            missionCompleteCount++;
        }
        
        if (GameDataManager.Mission.GetIsMissionDone(currentFishMap, GlobalDefination.FishRarity.UNIQUE)) {
            ShowMissionPopup (currentFishMap, GlobalDefination.FishRarity.UNIQUE);
            missionCompleteCount++;
        }
        
        if (GameDataManager.Mission.GetIsMissionDone(currentFishMap, GlobalDefination.FishRarity.SPECIAL)) {
            ShowMissionPopup (currentFishMap, GlobalDefination.FishRarity.SPECIAL);
            missionCompleteCount++;
            
        }

        if (missionCompleteCount > 0) {
            GameDataManager.MissionCount += missionCompleteCount;
            AchievementSystem.Instance.AddAchievement (AchievementType.MISSION_COUNT, missionCompleteCount, GameDataManager.MissionCount);
        }

        while (true) {
            // The end popup waits until the queued mission popups are gone.
            if (!MissionPopupSystem.Instance.HasAnyPopAppear()) {

                popupEndGame = PopupSystem.Instance.OpenPop(PopupSystem.Instance.m_popupEndGame, GlobalDefination.PopInsertType.IMMEDIATE,
                    GlobalDefination.PopUpMethod.DIRECT) as PopupEndGame;

                foreach(CloudControl temp in m_cloudContainer)
                {
                    temp.StopAnimation();
                }
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ShowMissionPopup (GlobalDefination.GameMap currentFishMap, GlobalDefination.FishRarity rarity)
    {
        MissionFishKill instance =
            MissionPopupSystem.Instance.OpenPop(MissionPopupSystem.MissionWindowType.MISSION_FISH_KILL, GlobalDefination.PopInsertType.QUEUE,
                UnlockSystem.UnlockPopupMethod.LEFT_TO_CENTER).GetComponent<MissionFishKill>();
        instance.Init ();
        // The mission fish is read before ResetMission below clears that mission, so the popup
        // shows the completed fish.
        instance.SetFishSprite (currentFishMap, GameDataManager.Mission.GetMissionFish(currentFishMap, rarity));

        instance.SetRarity (rarity);
        instance.InitNumberOfDrawer(MissionDrawerController.DrawerType.FIVE);

        GameDataManager.Mission.ResetMission (currentFishMap, rarity);

    }

    /// <summary>
    /// Applies only with the tiny mine boost. Bursting tweens the body back to full size, and
    /// otherwise it shrinks to the tiny level value. An open arm gets the inverse scale; for
    /// example, a level of 0.5 puts the mine at 0.5 and the arm at 2.
    /// </summary>
    void UpdateTinyMine() {
        if (GameSystem.Instance.TinyMineLevel != GlobalDefination.BoostLayer.NONE) {
            if (m_burstMode) {
                GetCurrentSprite.GetComponent<MineSetup>().SetTweenScale(m_mine.transform.localScale.x, 1.0f, 0.5f);
                if (m_frozenArmSpawn.m_isArmOpening)
                {
                    m_frozenArmSpawn.SetTweenScale(m_frozenArmSpawn.transform.localScale.x, 1.0f, 0.5f);
                }
            } else {
                GetCurrentSprite.GetComponent<MineSetup>().SetTweenScale(m_mine.transform.localScale.x, GameSystem.Instance.GetTinyMineLevelValue, 0.5f);
                if (m_frozenArmSpawn.m_isArmOpening)
                {
                    m_frozenArmSpawn.SetTweenScale(m_frozenArmSpawn.transform.localScale.x, 1.0f / GameSystem.Instance.GetTinyMineLevelValue, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Fires the blaster wave at the mine's position only when the ultimate boost is active.
    /// </summary>
    void UpdateMineUltimate() {
        if (GameSystem.Instance.MineUltimateLevel != GlobalDefination.BoostLayer.NONE) {
            AudioManager.Instance.PlaySoundEffect(Audio.SFX_BOOST_BLASTER);
            m_blasterWave.startBlaster (GameSystem.Instance.GetMineUltimateLevel, this.m_transform.position, false);
        }
    }

    /// <summary>
    /// Two spheres of radius 5, centered 5 and 10 units below the mine, cover the path ahead.
    /// Colliders found by both spheres are removed as duplicates, and only those with a
    /// FishCollider have their creature killed.
    /// </summary>
    void BoomFrontCreatureWithLine() {
        Vector3 clearCreaturePos = m_transform.position;
        float clearLineRadius = 5.0f;
        List<Collider> nearbyCreatureContainer = new List<Collider>();

        clearCreaturePos.y -= clearLineRadius;
        nearbyCreatureContainer.AddRange(Physics.OverlapSphere(clearCreaturePos, clearLineRadius, Singleton<LayerManager>.Instance.Creature | Singleton<LayerManager>.Instance.ObstacleCreature));
        clearCreaturePos.y -= clearLineRadius;
        nearbyCreatureContainer.AddRange(Physics.OverlapSphere(clearCreaturePos, clearLineRadius, Singleton<LayerManager>.Instance.Creature | Singleton<LayerManager>.Instance.ObstacleCreature));

        nearbyCreatureContainer = nearbyCreatureContainer.Distinct ().ToList ();

        foreach(Collider c in nearbyCreatureContainer) {
            FishCollider fc = c.GetComponent<FishCollider>();
            if (fc != null) {
                fc.m_fishCreature.Dead();
            }
        }
    }

    /// <summary>
    /// Any pending end is cancelled first, so each call gives a full 0.5 seconds from the latest
    /// hit.
    /// </summary>
    private void setInvincible() {
        if (IsInvoking("DeInvincible"))
        {
            CancelInvoke("DeInvincible");
        }
        m_isInvincible = true;

        Invoke("DeInvincible", 0.5f);
    }

    private void DeInvincible()
    {
        m_isInvincible = false;
    }

    /// <summary>
    /// After the end UI shows, back is ignored while mission popups are up, closes an unlock popup
    /// if any, and otherwise goes to the end popup. During play it goes to the pause popup if
    /// paused, and otherwise restarts. Before the throw finishes it does nothing.
    /// </summary>
    public void onBackButton() {

        if (m_isEndPopUIShow) {
            if (MissionPopupSystem.Instance.HasAnyPopAppear ()) {
                return;
            }
            if (UnlockSystem.Instance.HasAnyPopAppear ()) {
                UnlockSystem.Instance.CloseFirstPopUp();
            } else if (popupEndGame != null) {
                popupEndGame.onAndroidBack();
            }
        } else if (m_isStartPlaying) {
            if (GameSystem.IsPaused)
            {
                if (InGameControl.Instance.m_pausedPopup != null)
                {
                    InGameControl.Instance.onAndroidBack();
                }
            }
            else if (!GameSystem.IsPaused)
            {
                InGameControl.Instance.Restart();
            }
        }
    }
}
