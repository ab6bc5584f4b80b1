/*
 * Animates a pair of blades out and back. Begin records each blade's local position, then tweens
 * the blades out to distance left and right while growing them to full scale. Update counts time
 * and, once delayToReturn has passed, keeps tweening them back to their recorded positions at 0.4
 * scale until the object destroys itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class SideBladeSpawn : MonoBehaviour
{
    public GameObject m_leftBlade;
    public GameObject m_rightBlade;
    public float distance;
    /// <summary>
    /// Used as the tween duration in seconds, so larger values move the blades more slowly.
    /// </summary>
    public float m_speed = 0.3f;
    public float delayToReturn;

    private Vector3 m_defaultLeftBladePos;
    private Vector3 m_defaultRightBladePos;
    private float m_timer;
    private bool m_update;
    private float defaultScale = 0.4f;
    // Use this for initialization
    void Start () 
    {
        m_update = false;
        m_timer = 0;
	}
    public void Begin()
    {
        Init();
    }
    private void Init()
    {
        // Recorded before the outward tweens start; these are the positions Update returns the
        // blades to.
        m_defaultLeftBladePos = m_leftBlade.transform.localPosition;
        m_defaultRightBladePos = m_rightBlade.transform.localPosition;
    
        Vector3 LeftPos = Vector3.left * distance; 
        Vector3 rightPos = Vector3.right * distance;
         
        HOTween.To(m_leftBlade.transform, m_speed,new TweenParms().Prop("localPosition",LeftPos,false));
        HOTween.To(m_rightBlade.transform, m_speed, new TweenParms().Prop("localPosition",rightPos,false));
   
        HOTween.To(m_leftBlade.transform, m_speed, new TweenParms().Prop("localScale", Vector3.one,false));
        HOTween.To(m_rightBlade.transform, m_speed, new TweenParms().Prop("localScale", Vector3.one,false));

 
        m_update = true;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // A frame is skipped only while the game is paused and m_update is false.
        if(m_update == false && GameSystem.IsPaused)
            return;
        
        m_timer += Time.deltaTime;
        if(m_timer > delayToReturn)
        {
            
            // With delayToReturn 1 and m_speed 0.3, the return tweens restart every frame from 1 s
            // on, and the object is destroyed once the timer passes 1.3 s.
            if(m_timer > delayToReturn + m_speed)
                Destroy(gameObject);
            
            Vector3 newLocalScale = new Vector3(defaultScale, defaultScale, 1f);
            HOTween.To(m_leftBlade.transform, m_speed, new TweenParms().Prop("localScale", newLocalScale,false));
            HOTween.To(m_rightBlade.transform, m_speed, new TweenParms().Prop("localScale", newLocalScale,false));
            
            HOTween.To(m_leftBlade.transform, m_speed,new TweenParms().Prop("localPosition",m_defaultLeftBladePos,false));
            HOTween.To(m_rightBlade.transform, m_speed, new TweenParms().Prop("localPosition",m_defaultRightBladePos,false));
            
        }
	}
}
