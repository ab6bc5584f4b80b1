/*
 * Runs the electric eel power. startEelEffect grows the eel's sprite from zero. onScaleIn then
 * loops a squash-and-stretch sequence and schedules StopEelEffect after m_intervalTime.
 * StopEelEffect shrinks the sprite away so onScaleOut can hide the object. m_isRunning covers the
 * grow and loop stages, and a repeat call while the stop is pending only restarts the timer. While
 * the eel is shown, its trigger calls ElectricDead on any touching fish whose identity is not
 * ITEM.
 */
using Holoville.HOTween;
using UnityEngine;

public class BlueHoleEletricEel : MonoBehaviour
{
    public tk2dSprite m_sprite;
    public float m_intervalTime;
    public Vector3 m_torpedoVec;

    protected bool m_isRunning;
    /// <summary>
    /// Built lazily and set to null on stop, so each run gets a fresh looping sequence.
    /// </summary>
    protected Sequence m_scaleSequence;
    private void Start()
    {
        useGUILayout = false;

        createSequence();
    }

    private void createSequence()
    {
        if (m_scaleSequence != null) return;
        m_scaleSequence = new Sequence();
        // Two 0.5 s tweens alternate the stretch between (1, 1.1) and (1.1, 1). loops = -1 repeats
        // them forever, and YoyoInverse plays them back and forth.
        m_scaleSequence.Append(HOTween.To(m_sprite, 0.5f, "scale", new Vector3(1.0f, 1.1f, 1.0f)));
        m_scaleSequence.Append(HOTween.To(m_sprite, 0.5f, "scale", new Vector3(1.1f, 1.0f, 1.0f)));
        m_scaleSequence.loops = -1;
        m_scaleSequence.loopType = LoopType.YoyoInverse;
    }

    public void switchToTorpedo()
    {
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
        gameObject.transform.localPosition = m_torpedoVec;
        gameObject.transform.parent = Singleton<PlayerControlSystem>.Instance.m_torpedoPowerContainer.transform;
    }

    public void startEelEffect()
    {
        if (m_isRunning)
        {
            // A pending stop means the eel is fully grown. CancelInvoke clears every pending
            // Invoke on this component, and the stop is rescheduled a full m_intervalTime from
            // now. During the 0.2 s grow no stop is pending yet, so the call does nothing.
            if (IsInvoking("StopEelEffect"))
            {
                CancelInvoke();
                Invoke("StopEelEffect", m_intervalTime);
            }
            return;
        }

        // A live tween while not running is the shrink started by StopEelEffect. It is killed, and
        // the scale and collider are restored as onScaleOut would do, while the object stays
        // active.
        if (HOTween.IsTweening(m_sprite))
        {
            HOTween.Kill(m_sprite);
            m_sprite.scale = new Vector3(1.1f, 1.0f, 1);
            collider.enabled = true;
        }

        m_isRunning = true;
        gameObject.SetActive(true);
        MonoSingleton<AudioManager>.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_ITEM_ELEC);
        // From animates the scale from zero up to the current scale over 0.2 s.
        HOTween.From(m_sprite, 0.2f, new TweenParms().Prop("scale", Vector3.zero).OnComplete(onScaleIn));
    }

    private void onScaleIn()
    {
        createSequence();
        m_scaleSequence.Play();

        Invoke("StopEelEffect", m_intervalTime);
    }

    private void StopEelEffect()
    {
        m_isRunning = false;
        m_scaleSequence.Kill();
        m_scaleSequence = null;
        m_sprite.scale = Vector3.one;
        // The collider is off during the 0.2 s shrink, so the fading eel kills nothing.
        collider.enabled = false;
        HOTween.To(m_sprite, 0.2f, new TweenParms().Prop("scale", Vector3.zero).OnComplete(onScaleOut));
        MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_ITEM_ELEC);
    }

    private void onScaleOut()
    {
        // Restores the rest scale and re-enables the collider before hiding, so the next
        // startEelEffect grows to (1.1, 1, 1) with the trigger live.
        m_sprite.scale = new Vector3(1.1f, 1.0f, 1);
        collider.enabled = true;
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        FishCollider target = collider.gameObject.GetComponent<FishCollider>();
        if (target != null)
        {
            ObjectIdentity identity = target.m_fishCreature.m_identityObj.Identity;
            if (identity == ObjectIdentity.ITEM) return; 
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_KILL_ELECT_ITEM);
            target.m_fishCreature.ElectricDead();
        }
    }
}
