/*
 * A base obstacle. On Start it picks a speed from the velocity range, then flips its sign and
 * picks a facing of 1 or -1, each by an even coin toss, since the integer Range(0, 2) returns 0 or
 * 1.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour
{
    // Use this for initialization
    protected virtual void Start()
    {
        m_velocity = velocity.getValue;
        int random = UnityEngine.Random.Range(0, 2);
        if (random == 1)
            m_velocity = -m_velocity;

        random = UnityEngine.Random.Range(0, 2);
        if (random == 1)
            m_faceDirection = -1;
        else
            m_faceDirection = 1;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
    }

    public RangeFloatClass velocity;


    protected float m_velocity;
    protected int m_faceDirection;
}
