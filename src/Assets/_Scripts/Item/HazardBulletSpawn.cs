/*
 * Fires a fan of pooled hazard bullets and tracks how many are alive. It refuses a new volley
 * until every bullet has reported back through returnCount.
 */
using UnityEngine;

public class HazardBulletSpawn : MonoBehaviour
{
    public GameObject[] m_hazardBullet;
    public int m_aliveCounter;
	
	void Start ()
	{
		useGUILayout = false;
        m_aliveCounter = 0;
	}

    public void startHazardBullet()
    {
        if (m_aliveCounter > 0)
            return;
        
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_FIREBALL_SHOOT);

        for (int i = 0; i < m_hazardBullet.Length; ++i)
        {
            m_hazardBullet[i].SetActive(true);
			m_hazardBullet[i].transform.localPosition = new Vector3(0,0,0);
			// Bullet i points at 30 * i degrees, so three bullets fan out at 0, 30 and 60.
			m_hazardBullet[i].transform.localEulerAngles = new Vector3(0, 0, 30 * i);
        }
        
        m_aliveCounter = m_hazardBullet.Length;
    }
    
    public void returnCount()
    {
        m_aliveCounter--;
    }
}
