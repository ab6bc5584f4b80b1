/*
 * Bouncing dart fired from the player's position at a given angle, flying along its local up axis
 * at m_speed per second. Each trigger contact either bounces it to a random new heading, ends it
 * by deactivation, or is ignored. Killed fish and the side camera bounds count as bounces, up to
 * m_bounceLimit.
 */
using UnityEngine;

public class Dart : MonoBehaviour {
    public float m_speed;
    public int m_bounceLimit;
    private int m_bounceLimitCount;
    private Vector3 m_direction;
    void Start()
    {
        m_direction = m_speed * Vector3.up;
    }

    /// <summary>
    /// Resets the bounce count so the dart can be fired again, then places it on the player,
    /// rotates it and activates it.
    /// </summary>
    public void StartShoot(float _angle)
    {
        m_bounceLimitCount = 0;
        transform.localPosition = Vector3.zero;
        transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position; 
        transform.localEulerAngles = new Vector3(0f,0f,_angle);
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (GameSystem.IsPaused == true)
            return;
        transform.Translate(m_direction*Time.deltaTime);
    }

    /// <summary>
    /// The bullet boundary and the top and bottom camera bounds end the dart; other camera bounds
    /// bounce it. Obstacles end it, and fish bounce it, only when Dead() returns true. Items, other
    /// identities and colliders without FishCollider leave it flying.
    /// </summary>
    void OnTriggerEnter(Collider collider) {
        bool _isBounce = true;
        if (collider.gameObject.tag == CameraCollider.m_cameraBulletBoundary) {
            _isBounce = false;
        } else if(collider.tag == CameraCollider.m_cameraColliderTag) {
           if(collider.gameObject.name == CameraCollider.m_topCameraBound || collider.gameObject.name == CameraCollider.m_bottomCameraBound) {
               _isBounce = false;
            }
        } else {
            FishCollider fishCollideComponent = collider.GetComponent<FishCollider>();
            if (fishCollideComponent != null) {
                if (fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.ITEM)
                {
                    return;
                }
                if (fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.OBSTACLE)
                {
                    if(fishCollideComponent.m_fishCreature.Dead()) {
                        _isBounce = false;
                    }else {
                        return;
                    }
                }else if (fishCollideComponent.m_fishCreature.m_identityObj.Identity == ObjectIdentity.FISH)
                {
                    if(fishCollideComponent.m_fishCreature.Dead()) {
                        _isBounce = true;
                    }else {
                        return;
                    }
                }else {
                    return;
                }
            }else {
                return;
            }
        }

        if(_isBounce == true) {
            m_bounceLimitCount ++;
        }

        // The count rises before this check, so with m_bounceLimit 2 the third bounce ends the
        // dart.
        if(m_bounceLimitCount > m_bounceLimit) {
            _isBounce = false;
        }

        if (_isBounce == true)
        {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_NINJA_DART_BOUNCE);
            // Headings within 30 degrees of zero get any angle from 40 to 320. Otherwise the new
            // heading comes from the opposite half: z 90 becomes 210–330, and z 270 becomes
            // 30–150.
            if (transform.localEulerAngles.z > 330f || transform.localEulerAngles.z < 30f)
            {
                float randomAngle = UnityEngine.Random.Range(40f, 320f);
                transform.localEulerAngles = new Vector3(0f, 0f, randomAngle);
            }
            else if (transform.localEulerAngles.z <= 180f)
            {
                transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(210f, 330f));
            }
            else if (transform.localEulerAngles.z > 180f)
            {
                transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(30f, 150f));
            }
        } else {
            gameObject.SetActive(false);
        }
    }
}
