/*
 * A pickup variant of FishCreature. It tags itself as ITEM and moves both its root and its sprite
 * collider onto the item layer. When it dies it plays a consume clip for its map, plays its die
 * sound and draws in front at double scale. When that clip completes, it switches back to its idle
 * clip at normal scale and returns to the pool. CalculatePoint adds m_point to the current game's
 * score.
 */
using UnityEngine;

public class ItemCreature : FishCreature
{	
	public GlobalDefination.GameMap m_mapId;
	public tk2dSpriteAnimator m_animator;
	
	protected override void init ()
	{
		m_identityObj.Identity = ObjectIdentity.ITEM;
		GameObject _spriteCollider = MainSpriteCollider().gameObject;
		int _layer = Singleton<LayerManager>.Instance.ItemLayer;
		this.gameObject.layer = _layer;
		_spriteCollider.layer = _layer;
	}

	protected bool m_collideWithPlayer;
	
	RepeatCoroutine m_repeatCoroutine;
	float angle;
	
	public override bool Dead ()
	{
		// If OnDead refuses the death, nothing is played or pooled and the method returns false.
		if(!OnDead(MainSpriteCollider()))	return false;
		
		// A map with no case here keeps whatever clip is already playing.
		switch(m_mapId)
		{
		case GlobalDefination.GameMap.CORALBAY:
			m_animator.Play("CoralBayItemConsume");
			break;
		case GlobalDefination.GameMap.BLUEHOLE:
			m_animator.Play("BlueHoleItemConsume");
			break;
		case GlobalDefination.GameMap.FROZEN:
			m_animator.Play("FrozenItemConsume");
			break;
		case GlobalDefination.GameMap.HAZARD:
			m_animator.Play("HazardItemConsume");
			break;
		}
		
		if(m_dieSFX != Audio.SFX_NONE)
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_dieSFX);
		
		// The handler unsubscribes itself on the first completion, so a pooled item fires it once
		// per death.
		m_animator.AnimationCompleted += onAniCompleted;
		
		// A z of -1 draws the consume clip in front, and the doubled scale is undone in
		// onAniCompleted.
		transform.SetLocalZ(-1);
		m_animator.Sprite.scale = Vector3.one * 2;
		
		return true;
	}
	
	private void onAniCompleted(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
	{
		m_animator.AnimationCompleted -= onAniCompleted;
		switch(m_mapId)
		{
		case GlobalDefination.GameMap.CORALBAY:
			// The idle clip and scale 1 are restored before release, so the pooled item looks
			// normal when it is reused.
			m_animator.Play("CoralBayItemAnimation");
			break;
		case GlobalDefination.GameMap.BLUEHOLE:
			m_animator.Play("BlueHoleItemAnimation");
			break;
		case GlobalDefination.GameMap.FROZEN:
			m_animator.Play("FrozenItemAnimation");
			break;
		case GlobalDefination.GameMap.HAZARD:
			m_animator.Play("HazardItemAnimation");
			break;
		}
		
		m_animator.Sprite.scale = Vector3.one;
		
		Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(this.gameObject);
	}
	
	public void CalculatePoint()
	{
		GameDataManager.DataCurrentGame.AddGameScoreCurrentGame(this.m_point);
	}
	
	protected override void OnTriggerEnter (Collider collider)
	{
		base.OnTriggerEnter(collider);
	}
}
