/*
 * Holds the visual parts of the player mine. Width and Height come from the collider's local
 * scale; the class also provides a from-to scale tween and toggles for the bubble and the burst
 * animation. It sets the tail level and swaps the body sprite. The burst animation is hidden on
 * Start and whenever the object is disabled, so it never carries over between uses.
 */
using UnityEngine;
using Holoville.HOTween;

public class MineSetup : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_collider;
	
	[SerializeField]
	protected GameObject m_body;
	
	[SerializeField]
	protected GameObject m_tail;
	
	[SerializeField]
	protected GameObject m_bubble;
	
	public GameObject m_burstAnimation;

	void Start()
	{
		m_burstAnimation.SetActive(false);
	}
	
	#region properties
	public float Width
	{
		// This is the local scale of the collider object, not its world bounds.
		get{return m_collider.transform.localScale.x;}
	}
	
	public float Height
	{
		get{return m_collider.transform.localScale.y;}
	}
	#endregion
	
	public void SetTweenScale(float fromScale, float toScale, float time = 1)
	{
		// Only x and y are set; z keeps its value. The jump to fromScale is immediate, and the
		// tween to toScale starts after 0.1 s.
		Vector3 _playerScale = gameObject.transform.localScale;
		_playerScale.x = _playerScale.y = fromScale;
		gameObject.transform.localScale = _playerScale;
		
		_playerScale.x = _playerScale.y = toScale;
		HOTween.To(transform, time, new TweenParms().Prop("localScale", _playerScale).Ease(EaseType.EaseOutExpo).Delay(.1f));
	}
	
	public void SetBubbleActive(bool active)
	{
		m_bubble.SetActive(active);
	}
	
	private void OnDisable()
	{
		m_burstAnimation.SetActive(false);
	}
	
	private void SetBurstSpriteAnimation(string frameName)
	{
        m_burstAnimation.SetActive(true);
        m_burstAnimation.GetComponent<tk2dSpriteAnimator>().Play(frameName);
	}
	
	private string GetCurrentBurstAnimClipName(string animName)
	{
		string _animClipName = string.Empty;
		// In SPEED_BURST mode the clip name gets a prefix, giving "SpeedBurstOnStayBurst" instead
		// of "OnStayBurst".
		if (Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.SPEED_BURST)
        {
            _animClipName += "SpeedBurst";
        }
		
		_animClipName += animName;
		
		return _animClipName;
	}
	
	public void PlayStayBurst()
	{
		SetBurstSpriteAnimation(GetCurrentBurstAnimClipName("OnStayBurst"));
	}
	
	public void PlayEndBurst()
	{
		// Ending a burst hides the animation object and plays no closing clip.
		m_burstAnimation.SetActive(false);
	}
	
	public void SetTailLevel(GlobalDefination.PowerLevel level)
	{
		m_tail.GetComponent<TailSetup>().SetTail(level);
	}
	
	public GameObject GetBody
	{
		get{return m_body;}
	}
	
	public void SetBodySprite(string spriteName)
	{
		// The name is looked up to get an id, which is then set on the same sprite.
		int _spriteId = m_body.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
		m_body.GetComponent<tk2dSprite>().SetSprite(_spriteId);
	}
}
