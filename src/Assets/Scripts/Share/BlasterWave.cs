/*
 * Plays an expanding wave at a position: the sprite scales up and then fades, while a box trigger
 * grows alongside it. Any fish creature the trigger touches is killed unless it is an item. The
 * object deactivates itself when the scale tween completes.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class BlasterWave : MonoBehaviour {
	public tk2dSprite m_sprite;
	public BoxCollider m_collider;
	
	public string m_reviveSpriteName;
	public string m_blasterSpriteName;
	
	public float m_timeRatio = 0.1f;
	public float m_waveColliderRatio = 3.5f;
	
	public void startBlaster(float _radius , Vector3 _pos , bool _revive){
		gameObject.SetActive(true);
		gameObject.transform.position = _pos;
		gameObject.transform.SetLocalZ(-0.3f);
		
		if(_revive)
			m_sprite.SetSprite(m_reviveSpriteName);
		else
			m_sprite.SetSprite(m_blasterSpriteName);
		
		m_sprite.scale = Vector3.zero;
		m_sprite.color = Color.white;
		
		m_collider.size = new Vector3(0,0,1); 
		
		// Every duration scales with the radius. With m_timeRatio 0.1 and radius 10, the sprite
		// grows to 11 over 1.1 s and the collider grows to 35 over 1 s. The fade then starts after
		// 1 s, lasts 0.1 s and ends as the object is deactivated.
		HOTween.To(m_sprite , m_timeRatio * _radius + 0.1f , new TweenParms().Prop("scale" , new Vector3(_radius*1.1f , _radius*1.1f , 1f) ,true)
			.Ease(EaseType.Linear).OnComplete( new TweenDelegate.TweenCallback(onCompletelyDone) ));
		
		HOTween.To(m_collider , m_timeRatio * _radius  , new TweenParms().Prop("size" , new Vector3(m_waveColliderRatio * _radius  , m_waveColliderRatio * _radius  , 1f) ,true)
			.Ease(EaseType.Linear));
		
		HOTween.To(m_sprite , 0.1f , new TweenParms().Prop("color" , new Color(1f , 1f , 1f , 0f) , false).Delay(m_timeRatio * _radius ).Ease(EaseType.Linear) );
	}
	
	private void onCompletelyDone(){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Colliders without a FishCollider are ignored. Items are skipped, and every other creature
	/// has Dead called.
	/// </summary>
	void OnTriggerEnter( Collider collider){
		FishCollider fc = collider.gameObject.GetComponent<FishCollider>();
		if(fc != null){
			if(fc.m_fishCreature.m_identityObj.Identity == ObjectIdentity.ITEM)
				return;
			fc.m_fishCreature.Dead();
		}
	}
}
