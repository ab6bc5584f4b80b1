/*
 * Spawns pooled particle effects through CFX_SpawnSystem for fish deaths, fish shocks, explosions,
 * torpedo transforms, water drops, and coin, gem and fuel pickups, and reparents each one under
 * this object. World-space effects keep the caller's x and y but are flattened to local z 0, or
 * placed one unit below the given z for fish effects. Reward and fuel effects map their endpoints
 * into the UI camera's space, tween the object there with HOTween, and give the auto-deactivate
 * component a lifetime just past the tween. Start must have cached the UI camera before those two
 * are called.
 */
using UnityEngine;
using Holoville.HOTween;



public class EffectSystem : Singleton<EffectSystem>
{
    [SerializeField]
    public GameObject m_playerDropWaterEffect;
    [SerializeField]
    public GameObject m_fuelConsumeEffect;
    [SerializeField]
    public GameObject m_preTransformTorpedo  ;
    [SerializeField]
    public GameObject m_onTransformTorpedo  ;
    [SerializeField]
    public GameObject m_mortarExplosionEffect  ;

    [SerializeField]
    public GameObject m_coinFly;
    [SerializeField]
    public GameObject m_gemFly;
    [SerializeField]
    public GameObject[] m_fishDieCoins;
    [SerializeField]
    public GameObject[] m_fishDies;

    [SerializeField]
    public GameObject m_rocketExplosionEffect;
    [SerializeField]
    public GameObject m_fishEletric;

    /// <summary>
    /// UI camera found by tag in Start; CreateRewardEffect and CreateFuelConsumeEffect read it, so
    /// Start must run before either is called.
    /// </summary>
    protected Camera    m_uiCamera;

    // Use this for initialization
    void Start()
    {
        // Cache components
        m_uiCamera          = GameObject.FindWithTag("tk2dUICamera").camera;

    }


    /// <summary>
    /// size indexes both m_fishDieCoins and m_fishDies, so it must be a valid index into whichever
    /// array _withCoin selects.
    /// </summary>
    public void CreateFishDie(Vector3 vec, bool _withCoin, int size)
    {

        GameObject go;

        if (_withCoin)
        {
            go = CFX_SpawnSystem.GetNextObject(m_fishDieCoins[size], true);
        }
        else
        {
            go = CFX_SpawnSystem.GetNextObject(m_fishDies[size], true);
        }

        // Moves the effect one unit toward -z from the fish position, so with a camera looking
        // along +z it draws in front of the fish.
        vec.z--;


        go.transform.position = vec;
        // Assigning the parent after the position keeps the world position set just above.
        go.transform.parent = this.transform;
    }

    public void CreateFishEletricEffect(Vector3 vec, float size)
    {
        GameObject go = CFX_SpawnSystem.GetNextObject(m_fishEletric, true);

        // Particle size scales with the caller's size; for example, size 1.5 gives a start size of
        // 1.2.
        go.GetComponent<ParticleSystem>().startSize = 0.8f * size;
        vec.z--;


        go.transform.position = vec;
        go.transform.parent = this.transform;
    }

    public void CreatePlayerDropWaterEffect(GameObject go)
    {
        Vector3 p = go.transform.position;

        GameObject effect = CFX_SpawnSystem.GetNextObject(m_playerDropWaterEffect, true);
        effect.transform.position = p;
        effect.transform.parent = this.transform;

        // Keeps the world x and y but puts the effect at this object's local z 0, so every effect
        // created this way shares one depth.
        effect.transform.localPosition = new Vector3(
            effect.transform.localPosition.x,
            effect.transform.localPosition.y,
            0
            );
    }






    public void CreateRocketExplosionEffect(Vector3 vec)
    {
        GameObject effect = CFX_SpawnSystem.GetNextObject(m_rocketExplosionEffect, true);
        effect.transform.position = vec;
        effect.transform.parent = this.transform;

        effect.transform.localPosition = new Vector3(
            effect.transform.localPosition.x,
            effect.transform.localPosition.y,
            0
            );
    }
    public void CreateOnTransformTorpedoEffect(Vector3 vec)
    {
        GameObject effect = CFX_SpawnSystem.GetNextObject(m_onTransformTorpedo, true);
        effect.transform.position = vec;
        effect.transform.parent = this.transform;

        effect.transform.localPosition = new Vector3(
            effect.transform.localPosition.x,
            effect.transform.localPosition.y,
            0
            );
    }

    public void CreatePreTransformTorpedoEffect(Vector3 vec)
    {
        GameObject effect = CFX_SpawnSystem.GetNextObject(m_preTransformTorpedo, true);
        effect.transform.position = vec;
        effect.transform.parent = this.transform;

        effect.transform.localPosition = new Vector3(
            effect.transform.localPosition.x,
            effect.transform.localPosition.y,
            0
            );
    }

    public void CreateMortarExplosionEffect(Vector3 vec, float radius)
    {
        GameObject effect = CFX_SpawnSystem.GetNextObject(m_mortarExplosionEffect, true);

        // The visual size is three times the blast radius; for example, radius 2 gives start size
        // 6. Local z is then zeroed as in the other explosion effects.
        effect.GetComponent<ParticleSystem>().startSize = radius * 3;
        effect.transform.position = vec;
        effect.transform.parent = this.transform;

        effect.transform.SetLocalZ(0);
    }




    /// <summary>
    /// Returns the effect's total lifetime in seconds, which is the flight time plus 0.2, so the
    /// caller can wait until the icon has arrived.
    /// </summary>
    public float CreateRewardEffect(Vector3 _from, Vector3 _to, GlobalDefination.MissionRewardType t)
    {


        GameObject go = null;

        switch (t)
        {
            case GlobalDefination.MissionRewardType.COIN:
                // Fetched with false and activated only at the end, after position, tween and
                // lifetime are set.
                go = CFX_SpawnSystem.GetNextObject(m_coinFly, false);
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_COIN_FLY);
            break;
            case GlobalDefination.MissionRewardType.GEM:
                go = CFX_SpawnSystem.GetNextObject(m_gemFly, false);
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_GEM_FLY);
            break;
        }


        // Both endpoints go to screen space and back through the same UI camera. They are then
        // pinned to z -48, so the tween moves only in x and y.
        _from   = m_uiCamera.WorldToScreenPoint(_from);
        _to     = m_uiCamera.WorldToScreenPoint(_to);


        _from   = m_uiCamera.ScreenToWorldPoint(_from);
        _to     = m_uiCamera.ScreenToWorldPoint(_to);

        _from.z = _to.z = -48;



        go.transform.position = _from;


        // Flight time grows with distance at 0.05 s per unit; a 20-unit path takes 1 s, and the
        // method returns 1.2.
        float _time = Mathf.Abs(Vector3.Distance(_from, _to)) * 0.05f;
        HOTween.To(go.transform, _time, "position", _to);

        _time += 0.2f;

        go.GetComponent<ParticleAnimatorAutoDeactivateDuration>().m_time = _time;
        go.SetActive(true);

        return _time;


    }


    public void CreateFuelConsumeEffect(Vector3 _from, Vector3 _to)
    {
        // The start point is projected with the main camera but unprojected with the UI camera,
        // which carries a gameplay-world position onto the same screen spot in UI space.
        _from    = Camera.main.WorldToScreenPoint(_from);
        
        _to     = m_uiCamera.WorldToScreenPoint(_to);

        _from   = m_uiCamera.ScreenToWorldPoint(_from);
        _to     = m_uiCamera.ScreenToWorldPoint(_to);

        _from.z = _to.z = -48;


        GameObject go = CFX_SpawnSystem.GetNextObject(m_fuelConsumeEffect, false);

        go.transform.position = _from;

        float _time = Mathf.Abs(Vector3.Distance(_from, _to)) * 0.05f;
        HOTween.To(go.transform, _time, "position", _to);

        // The lifetime outlasts the tween by 0.2 s, so the effect deactivates only after it
        // reaches _to.
        go.GetComponent<ParticleAnimatorAutoDeactivateDuration>().m_time = _time + 0.2f;
        go.SetActive(true);
    }


}
