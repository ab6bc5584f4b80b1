/*
 * Moves a pooled fireball along its local up axis and handles how it ends. Hitting the camera
 * bullet boundary simply deactivates it. Hitting a non-item fish whose Dead() returns true makes
 * it explode: it calls Dead on creatures around it and plays a short scale-in on an explode
 * sprite. Either way, the spawner's alive count is decremented once.
 */
using UnityEngine;
using Holoville.HOTween;

public class HazardBullet : MonoBehaviour
{
    public HazardBulletSpawn m_spawnner;
    public tk2dSprite m_sprite;
    public float velocity;

    /// <summary>
    /// Set while exploding. It blocks movement and further trigger handling until
    /// onAnimationCompleted clears it.
    /// </summary>
    private bool m_trigger;
	
	void Start ()
	{
		useGUILayout = false;
        m_trigger = false;
	}

    void OnEnable()
    {
        // The spawner re-enables pooled bullets, so the flag is cleared on each activation.
        m_trigger = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (m_trigger)
            return;

        if (collider.gameObject.tag == CameraCollider.m_cameraBulletBoundary)
        {
            m_spawnner.returnCount();
            gameObject.SetActive(false);
        }
        else
        {
            FishCollider target = collider.gameObject.GetComponent<FishCollider>();
            if (target != null)
            {
                ObjectIdentity identity = target.m_fishCreature.m_identityObj.Identity;
                if (identity == ObjectIdentity.ITEM) return; 
                if (target.m_fishCreature.Dead())
                {
                    m_trigger = true;
                    Vector3 position = transform.position;
                    // The radius of 75 is divided by the camera scale unit. Every FishCollider in
                    // range on the creature or obstacle layers gets Dead called.
                    Collider[] cols = Physics.OverlapSphere(position, 75 / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT, (int)Singleton<LayerManager>.Instance.Creature | (int)Singleton<LayerManager>.Instance.ObstacleCreature);
                    foreach (Collider col in cols)
                    {
                        if (col.GetComponent<FishCollider>() == null) continue;
                        col.GetComponent<FishCollider>().m_fishCreature.Dead();
                    }

                    m_sprite.SetSprite("item_fireball_explode");
                    HOTween.From(m_sprite, 0.3f, new TweenParms().Prop("scale", Vector3.zero).OnComplete(onAnimationCompleted));
                }
            }
        }
    }

    private void onAnimationCompleted()
    {
        m_sprite.SetSprite("item_fireball");
        gameObject.SetActive(false);
        m_spawnner.returnCount();
        m_trigger = false;
    }

    void Update ()
	{
        if (GameSystem.IsPaused || m_trigger) 
            return;
        
		// Moves velocity units per frame, not per second.
		transform.Translate(Vector3.up * velocity);
	}
}
