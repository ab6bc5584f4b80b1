/*
 * Movement add-ons for fish. FishRandomMove steers toward random targets around its anchor
 * position. It accelerates toward the target, caps its speed, and picks a new target when close;
 * it re-anchors whenever Creature.m_init fires on pool reuse. FishRandomMoveFaceAngle and
 * FishRandomMoveRotation add turning on top of that movement. FishScaleSwim pulses the sprite and
 * its box collider. Each update is skipped while GameSystem.IsPaused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using UnityEngine;

public class FishRandomMove : MonoBehaviour
{
    public float speed = 0.08f;
    public float moveAreaRange = 120;
    protected Vector3 targetVel;
    protected Vector3 targetPos;
    Vector3 defaultPos;
    public float m_maxMagnitude = 2.4f;
    public float m_minDistanceForTarget = 3.0f;
    virtual protected void Start()
    {
        targetVel = Vector3.zero;
        defaultPos = transform.localPosition;

        UpdatePos();

        // Requires a Creature on the same object.
        this.GetComponent<Creature>().m_init += OnInitFromPooling;
    }
    private void OnInitFromPooling()
    {
        targetVel = Vector3.zero;
        defaultPos = transform.localPosition;

        UpdatePos();
    }

    private void UpdatePos()
    {
        // The area is a square of half-width moveAreaRange divided by the camera scale unit,
        // centred on defaultPos.
        float updateRange = moveAreaRange / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
        targetPos = defaultPos + new Vector3(UnityEngine.Random.Range(-updateRange, updateRange), UnityEngine.Random.Range(-updateRange, updateRange), targetVel.z);
    }
    virtual protected void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        Vector3 toTarget = (targetPos - transform.localPosition);
        toTarget.Normalize();
        // Velocity accumulates rather than being set, so the fish curves and overshoots instead of
        // heading straight at the target.
        targetVel += toTarget * speed;
        targetVel.z = 0;
        transform.localPosition += targetVel * Time.fixedDeltaTime;

        float distance = Vector3.Distance(transform.localPosition, targetPos);

        // The cap is applied after this step's move, so the limit takes effect from the next step.
        if (Vector3.Magnitude(targetVel) > m_maxMagnitude)
        {
            targetVel = targetVel.normalized * m_maxMagnitude;
        }
        // Closer than m_minDistanceForTarget, a new random target is picked around the same
        // anchor.
        if (distance < m_minDistanceForTarget)
        {
            UpdatePos();
        }
    }
}


public class FishRandomMoveFaceAngle : FishRandomMove
{
    // Use this for initialization
    override protected void Start()
    {
        base.Start();
    }

    protected override void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        base.FixedUpdate();

        Vector3 toTarget = (targetPos - transform.localPosition);
        float deg = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;
        Vector3 eLocal = transform.localEulerAngles;

        float rot;
        rot = deg;
        
        // Turns the fish toward the direction opposite the vector to its target.
        if (this.GetComponent<FishCreature>().FaceDirection > 0)
            rot -= 180;
        else
            rot += 180;
        
        
        // DeltaAngle gives the shortest signed difference, and each step closes 4×dt of it, easing
        // the turn.
        eLocal.z += Mathf.DeltaAngle(eLocal.z, rot) * Time.fixedDeltaTime * 4;
        transform.localEulerAngles = eLocal;
    }
}

public class FishRandomMoveRotation : FishRandomMove
{
    public float m_rotationSpeed = 2;
    private float m_rotationVelocity = 0;
    public float m_velocityCap = 3;

    // Use this for initialization
    override protected void Start()
    {
        base.Start();
        StartCoroutine(UpdateRotation());
    }

    /// <summary>
    /// Every 2 seconds, there is a 30% chance that the sign of the angular acceleration flips.
    /// </summary>
    IEnumerator UpdateRotation()
    {
        while (true)
        {
            if (UnityEngine.Random.Range(0f, 1f) > 0.7f)
            {
                m_rotationSpeed *= -1;
            }
            yield return new WaitForSeconds(2.0f);
        }
    }
    protected override void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;
        
        base.FixedUpdate();

        // m_rotationSpeed acts as an acceleration. The velocity is in degrees per fixed step and
        // is clamped to ±m_velocityCap.
        m_rotationVelocity += m_rotationSpeed * Time.fixedDeltaTime;
        if (m_rotationVelocity > m_velocityCap)
        {
            m_rotationVelocity = m_velocityCap;
        }
        else if (m_rotationVelocity < -m_velocityCap)
        {
            m_rotationVelocity = -m_velocityCap;
        }

        Vector3 elocal = transform.localEulerAngles;
        elocal.z += m_rotationVelocity;
        transform.localEulerAngles = elocal;
    }
}





public class FishScaleSwim : MonoBehaviour
{
    public BoxCollider m_boxCollider;
    public float m_minScaleSize = 0.5f;

    public float m_scaleRate = 0.3f;
    private float m_scaleRateValue = 0;
    private tk2dSprite m_mySprite;
    private void Start()
    {
        m_mySprite = GetComponent<tk2dSprite>();
    }
    private void FixedUpdate()
    {
        if (GameSystem.IsPaused)
            return;

        Vector3 scale = m_mySprite.scale;
        // Scale x bounces between m_minScaleSize and 1. Since m_scaleRateValue starts at 0,
        // pulsing begins only if the sprite's x scale starts at or outside a bound.
        if (scale.x >= 1)
        {
            m_scaleRateValue = -m_scaleRate;
        }
        else if (scale.x <= m_minScaleSize)
        {
            m_scaleRateValue = m_scaleRate;
        }

        scale.x += m_scaleRateValue * Time.fixedDeltaTime;
        scale.y += m_scaleRateValue * Time.fixedDeltaTime;

        m_mySprite.scale = scale;


        Vector3 colliderSize = m_boxCollider.size;
        // The collider changes four times as fast as the sprite: at m_scaleRate 0.3, it grows or
        // shrinks by 1.2 per second.
        colliderSize.x += m_scaleRateValue * 4 * Time.fixedDeltaTime;
        colliderSize.y += m_scaleRateValue * 4 * Time.fixedDeltaTime;
        m_boxCollider.size =  colliderSize;
    }

}
