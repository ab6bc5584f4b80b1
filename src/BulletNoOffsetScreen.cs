/*
 * Deactivates its object on entering a trigger tagged as the camera bullet boundary.
 */
using UnityEngine;

public class BulletNoOffsetScreen : MonoBehaviour {
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == CameraCollider.m_cameraBulletBoundary)
        {
            gameObject.SetActive(false);
        }
    }
}
