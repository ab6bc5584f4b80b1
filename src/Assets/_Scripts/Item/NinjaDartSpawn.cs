/*
 * Keeps a ring pool of inactive darts under this transform and fires them in fixed-angle volleys,
 * reusing the darts in order.
 */
using UnityEngine;

public class NinjaDartSpawn : MonoBehaviour
{
    public GameObject m_prefab;

    public int m_numOfSpike;
    protected Dart[] m_poolingObj;
    protected float[] m_angle;
    protected int m_poolIndex;

    public void Initialization(int numOfSpike)
    {
        m_poolIndex = 0;
        m_numOfSpike = numOfSpike;
        
        // The pool holds five volleys' worth of darts. For example, 2 darts per volley gives 10
        // darts, so each dart is reused after five volleys.
        m_poolingObj = new Dart[m_numOfSpike * 5];
        
        for (int i = 0; i < m_poolingObj.Length; ++i)
        {
            Dart spike = ((GameObject)Instantiate(m_prefab)).GetComponent<Dart>();
            spike.transform.parent = transform;
            spike.gameObject.SetActive(false);
            m_poolingObj[i] = spike;
        }

        generateAngle();
    }

    private void generateAngle()
    {
        // The spread is symmetric about 0: one dart goes straight, two go at ±2.5 degrees, and
        // three go at -5, 0 and 5.
        m_angle = new float[m_numOfSpike];

        if (m_numOfSpike == 1)
        {
            m_angle[0] = 0;
        }
        else if (m_numOfSpike == 2)
        {
            m_angle[0] = -2.5f;
            m_angle[1] = 2.5f;
        }
        else if (m_numOfSpike == 3)
        {
            m_angle[0] = -5f;
            m_angle[1] = 0;
            m_angle[2] = 5f;
        }
    }

    public void FireOneTime()
    {
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_NINJA_DART);
        
        for (int i = 0; i < m_numOfSpike; ++i)
        {
            // m_poolIndex wraps back to 0 at the end of the pool. Initialization must have run
            // first.
            m_poolingObj[m_poolIndex].StartShoot(m_angle[i] );
            m_poolIndex++;
            
            if (m_poolIndex == m_poolingObj.Length)
            {
                m_poolIndex = 0;
            }
        }
    }
}
