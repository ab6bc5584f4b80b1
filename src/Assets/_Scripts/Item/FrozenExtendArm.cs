/*
 * Drives the extending arm power through a chain of Invoke calls. StartArm plays the opening
 * animation on the animated arm sprites. After 0.5 s, ArmStarted swaps them for the static arm and
 * saw sprites, and after m_totalTime more, CloseArm plays the closing animation. ArmClosed hides
 * everything 0.5 s later and clears m_isArmOpening. setFloatMode and setDiveMode mirror the arms
 * vertically using saw positions cached in Start, and TurnItOff can cancel the chain at any step.
 * A looping arm sound plays from StartArm until ArmClosed or TurnItOff.
 */
using UnityEngine;
using Holoville.HOTween;

public class FrozenExtendArm : MonoBehaviour
{
	public float m_totalTime;
	
	public tk2dSprite m_leftArmSprite;
    public tk2dSprite m_rightArmSprite;
    public tk2dSpriteAnimator m_leftArmSpriteAni;
    public tk2dSpriteAnimator m_rightArmSpriteAni;
    public tk2dSprite m_leftArmObjSprite;
    public tk2dSprite m_leftSawObjSprite;
    public tk2dSprite m_leftSawSmallObjSprite;
    public tk2dSprite m_rightArmObjSprite;
    public tk2dSprite m_rightSawObjSprite;
    public tk2dSprite m_rightSawSmallObjSprite;
    /// <summary>
    /// Saw positions as authored, captured in Start. Both mode setters derive from these, so Start
    /// must run before either setter is called.
    /// </summary>
    protected Vector3 m_localPosLeftSaw;
    protected Vector3 m_localPosLeftSawSmall;
    protected Vector3 m_localPosRightSaw;
    protected Vector3 m_localPosRightSawSmall;

    protected bool m_isDiveMode;
    /// <summary>
    /// True from StartArm until ArmClosed or TurnItOff, so it covers the open, hold and close
    /// stages.
    /// </summary>
    public bool m_isArmOpening { get; private set; }

    private void Start()
    {
		useGUILayout = false;

        m_isArmOpening = false;
		m_localPosLeftSaw = m_leftSawObjSprite.transform.localPosition;
		m_localPosLeftSawSmall = m_leftSawSmallObjSprite.transform.localPosition;
		m_localPosRightSaw = m_rightSawObjSprite.transform.localPosition;
		m_localPosRightSawSmall = m_rightSawSmallObjSprite.transform.localPosition;
    }

    public void setFloatMode()
    {
        m_isDiveMode = false;
        // Also clears any scale left over from SetTweenScale.
        transform.localScale = Vector3.one;
        // Float mode uses a y scale of -1 and the saws' cached positions unchanged.
        m_leftArmSprite.scale = m_leftArmObjSprite.scale = new Vector3(1, -1, 1);
        m_leftSawObjSprite.transform.localPosition = m_localPosLeftSaw;
        m_leftSawSmallObjSprite.transform.localPosition = m_localPosLeftSawSmall;

        m_rightArmSprite.scale = m_rightArmObjSprite.scale = new Vector3(-1, -1, 1);
        m_rightSawObjSprite.transform.localPosition = m_localPosRightSaw;
        m_rightSawSmallObjSprite.transform.localPosition = m_localPosRightSawSmall;
    }

    public void setDiveMode()
    {
        m_isDiveMode = true;
        m_leftArmSprite.scale = m_leftArmObjSprite.scale = new Vector3(1, 1, 1);
		// Dive mode uses a y scale of 1 and negates each saw's cached y. For example, a saw cached
		// at (10, 20, 0) moves to (10, -20, 0).
		m_leftSawObjSprite.transform.localPosition = new Vector3(m_localPosLeftSaw.x, m_localPosLeftSaw.y * -1, m_localPosLeftSaw.z);
		m_leftSawSmallObjSprite.transform.localPosition = new Vector3(m_localPosLeftSawSmall.x, m_localPosLeftSawSmall.y * -1, m_localPosLeftSawSmall.z);

		m_rightArmSprite.scale = m_rightArmObjSprite.scale = new Vector3(-1, 1, 1);
		m_rightSawObjSprite.transform.localPosition = new Vector3(m_localPosRightSaw.x, m_localPosRightSaw.y * -1, m_localPosRightSaw.z);
		m_rightSawSmallObjSprite.transform.localPosition = new Vector3(m_localPosRightSawSmall.x, m_localPosRightSawSmall.y * -1, m_localPosRightSawSmall.z);
    }

    public void StartArm()
    {
        // If the arms are open and CloseArm is pending, the hold is extended to a full m_totalTime
        // from now. During the 0.5 s opening and closing animations nothing is pending, so a call
        // then is ignored.
        if (m_isArmOpening)
        {
            if (IsInvoking("CloseArm"))
            {
                CancelInvoke("CloseArm");
                Invoke("CloseArm", m_totalTime);
            }
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_ITEM_ARM);
            m_isArmOpening = true;
            m_leftArmSprite.gameObject.SetActive(true);
            m_leftArmSpriteAni.Play("StartArm");
            m_rightArmSprite.gameObject.SetActive(true);
            m_rightArmSpriteAni.Play("StartArm");
            // The animated sprites are swapped for static ones 0.5 s after the opening animation
            // starts.
            Invoke("ArmStarted", 0.5f);
        }
    }

    private void ArmStarted()
    {
        m_leftArmSprite.gameObject.SetActive(false);
        m_rightArmSprite.gameObject.SetActive(false);
        m_leftArmObjSprite.gameObject.SetActive(true);
        m_rightArmObjSprite.gameObject.SetActive(true);
        Invoke("CloseArm", m_totalTime);
    }

    private void CloseArm()
    {
        m_leftArmObjSprite.gameObject.SetActive(false);
        m_rightArmObjSprite.gameObject.SetActive(false);
        m_leftArmSprite.gameObject.SetActive(true);
        m_leftArmSpriteAni.Play("CloseArm");
        m_rightArmSprite.gameObject.SetActive(true);
        m_rightArmSpriteAni.Play("CloseArm");
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_CLOSE_ARM);
        Invoke("ArmClosed", 0.5f);
    }

    private void ArmClosed()
    {
        m_leftArmSprite.gameObject.SetActive(false);
        m_rightArmSprite.gameObject.SetActive(false);
        m_isArmOpening = false;
        MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_ITEM_ARM);
    }

    public void TurnItOff()
    {
        m_leftArmObjSprite.gameObject.SetActive(false);
        m_rightArmObjSprite.gameObject.SetActive(false);
        m_leftArmSprite.gameObject.SetActive(false);
        m_rightArmSprite.gameObject.SetActive(false);
        m_isArmOpening = false;
        // Cancels every pending ArmStarted, CloseArm and ArmClosed call, so no later step shows
        // the arms again.
        CancelInvoke();
        transform.localScale = Vector3.one;
        MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_ITEM_ARM);
    }

    /// <summary>
    /// Jumps the x and y of localScale to fromScale while keeping z. After a 0.1 s delay it tweens
    /// them to toScale over time seconds with EaseOutExpo, and false makes that target absolute.
    /// For example, (0, 1) pops the arms from nothing to full size.
    /// </summary>
    public void SetTweenScale(float fromScale, float toScale, float time = 1.0f)
    {
        Vector3 scale = gameObject.transform.localScale;
        scale.x = scale.y = fromScale;
        gameObject.transform.localScale = scale;

        scale.x = scale.y = toScale;
        HOTween.To(transform, time, new TweenParms().Prop("localScale", scale, false).Ease(EaseType.EaseOutExpo).Delay(0.1f));
    }
}
