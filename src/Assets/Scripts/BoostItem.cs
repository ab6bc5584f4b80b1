/*
 * Shows one boost slot: it is locked while the lock animator's object is active and selected while
 * the selected frame is active. Selecting an unlocked slot plays the "BoostUnlocked" shine and
 * shows the frame when it ends. The first-time unlock waits the given delay, plays "Locker",
 * unlocks, plays the "BoostUnlocking" shine, then leaves the slot unselected. The shine completion
 * handlers remove themselves when they run.
 */
using UnityEngine;
using System;

public class BoostItem : MonoBehaviour {
	public GameObject m_selectedFrame;
	public GameObject m_unselectedLayer;
	public tk2dBaseSprite m_lockSprite;
	public tk2dTextMesh m_costSprite;
	public GlobalDefination.BoostCategory m_layer { get; set; }
	public tk2dSpriteAnimator m_shineSpriteAnim;
	public tk2dSpriteAnimator m_lcokSpriteAnim;
	
	public void SetSelected(bool state)
	{
		m_selectedFrame.SetActive(state);
		if(!IsLocked())
		{
			m_unselectedLayer.SetActive(!state);
			if(state)
			{
				// The frame is hidden during the shine and shown again on completion, so
				// IsSelected reads false until the animation ends.
				PlayBoostUnlockedAnim();
			}
			else
			{
				m_shineSpriteAnim.gameObject.SetActive(false);
			}
		}else{
			// A locked slot never shows the selected frame, whatever state is asked for.
			m_selectedFrame.SetActive(false);
		}
	}
	
	public void SetCost(int cost)
	{
		Util.Settk2dTextMesh(m_costSprite,cost.ToString());
	}
	
	public void SetClickUIItemDelegate(Action<tk2dUIItem> OnClickUIItem)
	{
		this.GetComponent<tk2dUIItem>().OnClickUIItem += OnClickUIItem;
	}
	
	void OnClickUIItemSelf ()
	{
	}

	void PlayBoostUnlockedAnim()
	{
		m_shineSpriteAnim.gameObject.SetActive(true);
		m_shineSpriteAnim.PlayFromFrame("BoostUnlocked", 0);
		m_shineSpriteAnim.AnimationCompleted += OnPlayBoostUnlockedAnimCompleted;
		m_selectedFrame.SetActive(false);
	}

	void OnPlayBoostUnlockedAnimCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animatorClip)
	{
		m_shineSpriteAnim.AnimationCompleted -= OnPlayBoostUnlockedAnimCompleted;
		m_shineSpriteAnim.gameObject.SetActive(false);
		m_unselectedLayer.SetActive(false);
		m_selectedFrame.SetActive(true);
	}
	
	void PlayBoostLockAnim()
	{
		m_shineSpriteAnim.PlayFromFrame("BoostLocked", 0);
	}
	
	public void SetUnlockFirstTime(float _delay = 0f){
		// Runs StartUnlock by name after the delay in seconds, via MonoBehaviour.Invoke.
		Invoke("StartUnlock", _delay);
	}
	
	void StartUnlock(){
		AudioManager.Instance.PlaySoundEffect(Audio.UI_BOOST_UNLOCK);
		m_lcokSpriteAnim.PlayFromFrame("Locker", 0);
		m_lcokSpriteAnim.AnimationCompleted += OnLockCompletedAnim;
	}
	
	void OnLockCompletedAnim(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animatorClip){
		SetIsLocked(false);
		m_shineSpriteAnim.gameObject.SetActive(true);
		m_shineSpriteAnim.PlayFromFrame("BoostUnlocking", 0);
		m_shineSpriteAnim.AnimationCompleted += OnShineCompleteAnim;
	}
	
	void OnShineCompleteAnim (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animatorClip)
	{
		m_shineSpriteAnim.AnimationCompleted -= OnShineCompleteAnim;
		SetSelected(false);
		m_shineSpriteAnim.gameObject.SetActive(false);
	}
	
	public void SetIsLocked(bool v) 
	{
		if(m_lcokSpriteAnim != null)
		{
			m_lcokSpriteAnim.gameObject.SetActive(v);
		}
		// Both the lock and unlock paths re-show the unselected layer, which clears any
		// dimmed-selection look.
		m_unselectedLayer.SetActive(true);
		if(v)
		{
			m_shineSpriteAnim.gameObject.SetActive(true);
		}
		else
		{
			m_shineSpriteAnim.gameObject.SetActive(false);
		}
	}
		
	public bool IsLocked(){
		if(m_lcokSpriteAnim != null)
		{
			return m_lcokSpriteAnim.gameObject.activeSelf;
		}
		else
		{
			// With no lock animator assigned, the slot always counts as locked.
			return true;
		}
	}
	
	public bool IsSelected(){
		return m_selectedFrame.activeSelf;
	}
	
}
