/*
 * Shows the mine's shield layers, where 0 hides the shield and 1 or 2 pick a sprite. Tanking
 * removes one layer, plays the break animation and sound, and updates the sprite. When the break
 * animation ends with no layers left, the object is destroyed.
 */
using UnityEngine;

public class MineShieldSetup : MonoBehaviour
{
	public tk2dSprite m_shield;
	public tk2dSpriteAnimator m_shieldBreakAnimator;
	
	private int m_layer;
	
	public void SetShieldLayer(int layer)
	{
		// The break animation is hidden whenever the layer count is reset.
		m_shieldBreakAnimator.gameObject.SetActive(false);

		m_layer = layer;
		
		UpdateShieldSprite();
	}
	
	public void UpdateShieldSprite()
	{
		switch(m_layer)
		{
		// Values other than 0, 1 or 2 leave the sprite as it is.
		case 0:
			m_shield.gameObject.SetActive(false);
			break;
		case 1:
			m_shield.SetSprite("effect_shield_lvl1");
			break;
		
		case 2:
			m_shield.SetSprite("effect_shield_lvl2");
			break;
		}
	}
	
	public bool Tankable
	{
		get{return m_layer > 0;}
	}
	
	public void Tanking()
	{
		m_layer--;
		
		m_shieldBreakAnimator.gameObject.SetActive(true);
		
		m_shieldBreakAnimator.Play();
		
		// Removing the handler before adding it keeps a single subscription across repeated hits.
		m_shieldBreakAnimator.AnimationCompleted -= onShieldDone;
		m_shieldBreakAnimator.AnimationCompleted += onShieldDone;
		
		UpdateShieldSprite();
		
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_SHIELD_BREAK);
	}
	
	private void onShieldDone(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
	{
		m_shieldBreakAnimator.gameObject.SetActive(false);
		
		// For example, at layer 1 a hit drops it to 0, and the object is destroyed once the break
		// clip completes.
		if(m_layer <= 0)
			Destroy(this.gameObject);
	}
}
