/*
 * Spawns a volley of AutoAimRocket children and helps pick their targets. Begin starts a coroutine
 * that creates m_numOfRocket rockets at this object's origin, each given its index and a
 * completion callback. Each callback lowers the count, and the spawner destroys itself when the
 * count reaches zero. GetClosestObject is a static helper that searches a sphere beside the player
 * for fish colliders, optionally skipping ones already taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketLauncherSpawn : MonoBehaviour
{
    public GameObject m_rocket;
    public int m_numOfRocket;
    public GameObject m_reachPoint;
    /// <summary>
    /// Shared by all instances; it is both the sphere's radius and how far the sphere's centre is
    /// offset from the player.
    /// </summary>
    public static float m_raycastDistance = 15f;

    public void Begin()
    {
        StartCoroutine(Init());
    }

	// Use this for initialization
    IEnumerator Init () 
    {
        // Yields once before spawning, so rockets appear on a later frame than the Begin call.
        yield return !Application.isLoadingLevel;

        //create a rocket
        for (int i = 0; i < GetNumOfRocketByPowerLevel(); i++)
        {
            GameObject rocket = (GameObject)Instantiate(m_rocket);
            rocket.transform.parent = this.transform;
            rocket.SetActive(true);
            
            //set Position
            rocket.transform.localPosition = Vector3.zero;
            rocket.transform.localEulerAngles = Vector3.zero;
            // Index of this rocket within the volley, from 0 up to the count minus one.
            rocket.GetComponent<AutoAimRocket>().m_rocketAt = i;
            rocket.GetComponent<AutoAimRocket>().m_delegateAutoAimDone = onAutoAimDone;
        }
	}
    
    //return closest object (enemy)
    static public Collider GetClosestObject( List<Collider> filterCollider = null)
    {
        Vector3 position = Singleton<PlayerControlSystem>.Instance.m_transform.position;
        if(Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            position.y = Singleton<PlayerControlSystem>.Instance.m_transform.position.y - m_raycastDistance;
        }
        else
        {
            position.y = Singleton<PlayerControlSystem>.Instance.m_transform.position.y + m_raycastDistance; 
        }
        
        Collider [] hitColliders = Physics.OverlapSphere(position, m_raycastDistance, Singleton<LayerManager>.Instance.Creature.value );
        Collider ret = null;
        foreach(Collider hitCollider in hitColliders)
        {

            FishCollider fishCollider = hitCollider.GetComponent<FishCollider>();
            if(fishCollider == null)
            {
          
                continue;
            }
            
            if(filterCollider != null)
            {
                bool skipSearch = false;
                //skip search already found collider
                foreach(Collider col in filterCollider)
                {
                    if(hitCollider == col)
                    {
                        skipSearch = true;
                        break;
                    }
                }
                
                if(skipSearch)
                    continue;
            }
      
            // The first valid hit seeds ret; the comparison below then matches it against itself
            // and keeps it.
            if(!ret)
            {
                ret = hitCollider;
            }
            
            if(Vector3.Distance(position, hitCollider.transform.position) <= Vector3.Distance(position, ret.transform.position))
            {
                ret = hitCollider;
            }         
        }


        return ret;

    }

    private int GetNumOfRocketByPowerLevel()
    {
        return m_numOfRocket;
    }

    private void onAutoAimDone()
    {
        // With three rockets, the spawner is destroyed on the third callback.
        m_numOfRocket--;
        if(m_numOfRocket == 0)
        {
            Destroy(gameObject);
        }
    }
}
