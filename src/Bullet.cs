/*
 * Moves along its local up axis by velocity units each unpaused frame.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float velocity;

    void Update()
    {
        if (GameSystem.IsPaused == true)
            return;
        transform.Translate(Vector3.up * velocity);
    }

}
