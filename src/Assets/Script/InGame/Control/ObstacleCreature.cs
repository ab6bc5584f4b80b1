/*
 * An obstacle variant of FishCreature that takes the OBSTACLE identity and layer. When the player
 * hits it, it is knocked away from the player with a halving step each fixed update and a punch
 * rotation. A RepeatCoroutine later calls RecoverBackFromStunned, which clears the stun. Normal
 * and electric deaths play the die effect and sound and return it to the pool.
 */
using UnityEngine;
using System.Collections;

public class ObstacleCreature : FishCreature
{
	protected override void init ()
	{
		m_identityObj.Identity = ObjectIdentity.OBSTACLE;
		GameObject _spriteCollider = MainSpriteCollider().gameObject;
		int _layer = Singleton<LayerManager>.Instance.ObstacleLayer;
		this.gameObject.layer = _layer;
		_spriteCollider.layer = _layer;
	}

    protected bool m_collideWithPlayer;
	
	private float m_bounceDistance;
	
	PunchRotation m_punchRotationComponent;
	RepeatCoroutine m_repeatCoroutine;
	float angle;
	
	protected override void FixedUpdate()
	{
		if(GameSystem.IsPaused)	return;
		
		if(m_collideWithPlayer)
		{
			// The step halves before each move, giving 1.5, 0.75 and so on, so starting from 3 the
			// total knock tends to 3 units.
			m_bounceDistance /= 2;
			Vector3 _pos = transform.position;
            // Angle 0 pushes toward +x and 180 toward -x; the sine of either is near zero, so the
            // push is horizontal.
            _pos.x = Mathf.Cos(-angle * Mathf.Deg2Rad) * m_bounceDistance;
            _pos.y = Mathf.Sin(-angle * Mathf.Deg2Rad) * m_bounceDistance;
			
			Vector3 _curPos = transform.position;
			_curPos.x += _pos.x;
			_curPos.y += _pos.y;
		
			transform.position = _curPos;
			
			m_punchRotationComponent.Apply = true;
		}
	}
	
	public override bool Dead()
	{
		if(!OnDead(MainSpriteCollider()))	return false;
		
		Singleton<EffectSystem>.Instance.CreateFishDie(this.gameObject.transform.position, false, m_size);
		Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_dieSFX);
		
		return true;
	}
	
	protected override IEnumerator startEletricDie()
	{
		Singleton<EffectSystem>.Instance.CreateFishEletricEffect(this.gameObject.transform.position, getGoldFishEffectBySize());

        // Waits 0.3 s after the electric effect before the death effect and pooling.
        yield return new WaitForSeconds(0.3f);
		
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_dieSFX);
        Singleton<EffectSystem>.Instance.CreateFishDie(this.gameObject.transform.position, false, m_size);
        Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);
	}
	
	public virtual void OnCollideWithPlayer(GameObject player)
	{
		m_bounceDistance = 3;
		transform.localEulerAngles = Vector3.zero;
		
		if(GetComponent<PunchRotation>() == null)
			m_punchRotationComponent = gameObject.AddComponent<PunchRotation>();
		
		m_punchRotationComponent.Init(new Vector3(0, 0, 90));
		
		m_collideWithPlayer = true;
				
		if(m_repeatCoroutine != null)
			m_repeatCoroutine.Init(1, 1);
		else
		{
			// Created and subscribed only when no live coroutine exists, so the recovery callback
			// is not added twice. A component destroyed by RecoverBackFromStunned compares equal
			// to null in Unity, so the next hit makes a new one.
			m_repeatCoroutine = this.gameObject.AddComponent(typeof(RepeatCoroutine)) as RepeatCoroutine;
			m_repeatCoroutine.Init(1, 1);
			m_repeatCoroutine.m_onCallback += RecoverBackFromStunned;
		}
		
		angle = 0;
		// The obstacle is pushed away from the player: left when the player is to its right.
		if(player.transform.position.x > gameObject.transform.position.x)
			angle = 180;
		
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_OBSTACLE_HIT);
	}
	
	private void RecoverBackFromStunned()
	{
		if(m_repeatCoroutine != null)	Destroy(m_repeatCoroutine);
		
		transform.localEulerAngles = Vector3.zero;
		
		m_collideWithPlayer = false;
	}
}
