/*
 * Homing rocket that drifts out from its launch point for half a second, then seeks a creature and
 * kills the first live, non-item creature it touches. Start begins the UpdateAngle coroutine,
 * which picks the drift heading, and schedules End after m_lifeTime seconds. Update switches
 * between drift and follow phases through m_startFollow, which both Update and UpdateAngle write.
 * Restarting UpdateAngle drops the rocket back into drift. A hit, or End, deactivates the object
 * and invokes m_delegateAutoAimDone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AutoAimRocket : MonoBehaviour {
    public GameObject m_target;
    public float m_delayToStart;

	// Use this for initialization
	void Start () {
        // Counts target lookups in the follow phase, whether they succeed or not; the third lookup
        // ends the rocket.
        m_checkTargetCount = 0;
        m_maxCheckTargetCount = 2;
        StartCoroutine(UpdateAngle());
        Invoke("End", m_lifeTime);
    }
    
    /// <summary>
    /// The activeSelf check keeps a rocket already spent on a hit from exploding or notifying a
    /// second time.
    /// </summary>
    void End() {
        if (gameObject.activeSelf) {
            m_startFollow = false;
            gameObject.SetActive(false);
            Singleton<EffectSystem>.Instance.CreateRocketExplosionEffect(transform.position);
            if (m_delegateAutoAimDone != null) {
                m_delegateAutoAimDone();
            }
        }
    }

    bool m_startFollow;
    public float m_speed;
    public GlobalDefination.onVoidFunction m_delegateAutoAimDone;
    [HideInInspector]public int m_rocketAt;
    float m_time;
    int m_checkTargetCount;
    int m_maxCheckTargetCount;
    /// <summary>
    /// Every 3 seconds picks a drift heading 5 units long: 250–290 degrees in FLOAT mode, 70–110
    /// degrees otherwise. Clearing m_startFollow on entry is how Update restarts the drift phase.
    /// The loop exits on its first wake-up after following has begun.
    /// </summary>
    IEnumerator UpdateAngle() {
        m_startFollow = false;
        m_count = 0f;
        while(true) {
            if (Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
            {
                m_angle = UnityEngine.Random.Range(250f, 290f);
            }
            else
            {
                m_angle = UnityEngine.Random.Range(70f, 110f);

            }
            m_moveTo = new Vector3(Mathf.Cos(m_angle * Mathf.Deg2Rad), Mathf.Sin(m_angle * Mathf.Deg2Rad), 0f) * 5f;
            if(m_startFollow)
                break;
            yield return new WaitForSeconds(3.0f);
        }
    }

    float m_angle;

    Vector3 m_moveTo;
    Vector3 m_moveToVel;

    float m_count;
    float m_maxMagnitude = 0.8f;
    float m_lifeTime = 2f;
    // Update is called once per frame
    void Update () {

        if (GameSystem.IsPaused == true)
            return;

        if (m_startFollow) {
            // Looks for a new target when there is none or the current one is more than one screen
            // height away.
            if (m_target == null || Vector3.Distance (transform.position, m_target.transform.position) > ScreenManager.Instance.Height) {
                Collider cld = GetClosestObject (m_rocketAt);
                m_checkTargetCount++;
                if (m_checkTargetCount > m_maxCheckTargetCount) {
                    End ();
                }

                if (cld != null) {
                    m_target = cld.gameObject;
                    transform.SetZ (cld.transform.position.z);
                    if (Vector3.Distance (transform.position, m_target.transform.position) > ScreenManager.Instance.Height) {
                        // A target that is still too far sends the rocket back to drift for
                        // another half second before it follows again.
                        StartCoroutine (UpdateAngle ());
                    }
                } else {
                    if (gameObject.activeSelf)
                        StartCoroutine (UpdateAngle ());
                }
            } else {
                Vector3 dir = m_target.transform.position - transform.position;
                m_angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
                transform.position = Vector3.MoveTowards (transform.position, m_target.transform.position, m_speed * Time.deltaTime * 4);

            }
        } else {
            Vector3 pos = transform.localPosition;
            // Steers toward the drift heading by adding the gap between the unit heading and the
            // unit local position, scaled by m_speed and frame time. The per-frame step is capped
            // at 0.8 units.
            Vector3 diff = m_moveTo.normalized - pos.normalized;
            m_moveToVel.x += diff.x * m_speed * Time.deltaTime;
            m_moveToVel.y += diff.y * m_speed * Time.deltaTime;
            if (m_moveToVel.magnitude > m_maxMagnitude) {
                m_moveToVel = m_moveToVel.normalized * m_maxMagnitude;
            }

            m_count += Time.deltaTime;
            if (m_count > 0.5f) {
                m_count = 0f;
                m_startFollow = true;
            }

            transform.localPosition += m_moveToVel;
            m_angle = Mathf.Atan2 (m_moveToVel.y, m_moveToVel.x) * Mathf.Rad2Deg;
        }

        // Subtracting 90 turns a heading of 90 degrees (straight up) into a z rotation of 0.
        float rot = m_angle - 90;
        Vector3 newRotationVector = transform.localEulerAngles;
        // Turn rate scales with the drift velocity, which the follow phase leaves unchanged. At
        // the 0.8 cap, each frame closes 64 times deltaTime of the remaining angle.
        newRotationVector.z += Mathf.DeltaAngle(newRotationVector.z, rot) * Time.deltaTime * 80f * m_moveToVel.magnitude;
        transform.localEulerAngles = newRotationVector;
	}


    /// <summary>
    /// Returns the index-th collider (zero-based) that carries FishCollider, in the order
    /// Physics.OverlapSphere gives them, or null if there are fewer. The sphere has radius
    /// m_raycastDistance and is centred 1.5 radii below the player in FLOAT mode, above otherwise.
    /// With index 1, the first fish collider is skipped.
    /// </summary>
    public Collider GetClosestObject(int index) {
        float beamDistance = RocketLauncherSpawn.m_raycastDistance;

        Vector3 start = Singleton<PlayerControlSystem>.Instance.m_transform.position;
        if (Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.FLOAT) {
            start.y = Singleton<PlayerControlSystem>.Instance.m_transform.position.y - beamDistance*1.5f;
        }else {
            start.y = Singleton<PlayerControlSystem>.Instance.m_transform.position.y + beamDistance*1.5f;
        }
        Collider[] creatCld = Physics.OverlapSphere(start, beamDistance, (int) Singleton<LayerManager>.Instance.Creature);
        int factIndex = -1;
        foreach (Collider collider in creatCld) {
            FishCollider fishCld = collider.GetComponent<FishCollider>();
            if (fishCld != null) {
                factIndex++;
                if (factIndex < index) {
                    continue;
                }
                
                return collider;
            }
        }

        return null;
    }
    
    public void SetAimTarget(GameObject target) {
    }
    

    public void OnTriggerEnter(Collider collider) {
        // Hits count only in the follow phase with a target set. Any live, non-item creature
        // touched is killed, not just m_target.
        if (m_startFollow == false) {
            return;
        }

        if (m_target == null) {
            return;
        }
        FishCollider fishCollideComponent = collider.GetComponent<FishCollider>();
        if (fishCollideComponent != null) {
            if (fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.ITEM)
            {
                return;
            }

            if (fishCollideComponent.m_fishCreature.isCreatureDie) {
                return;
            }

            Singleton<EffectSystem>.Instance.CreateRocketExplosionEffect(collider.gameObject.transform.position);
            fishCollideComponent.m_fishCreature.Dead();
            gameObject.SetActive(false);
            if (m_delegateAutoAimDone != null) {
                m_delegateAutoAimDone();
            }
        }
    }

}
