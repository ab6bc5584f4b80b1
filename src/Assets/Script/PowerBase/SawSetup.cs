/*
 * Holds the two saw objects SawPower switches between: one for DIVE, one for FLOAT.
 */
using UnityEngine;

public class SawSetup : MonoBehaviour {

    public GameObject m_diveSaw;
    public GameObject m_floatSaw;
}
