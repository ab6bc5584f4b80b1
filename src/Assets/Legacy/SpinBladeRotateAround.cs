/*
 * Turns an object about its z axis at velocity degrees per second and places it on a circle around
 * rotateAroundTarget at its current distance, so it orbits while spinning. A callback fires after
 * each full turn.
 */
using UnityEngine;
using System;

public class SpinBladeRotateAround : MonoBehaviour {

	public GameObject rotateAroundTarget;
	public float velocity;
	
	Vector3 at;
	float distance;
	float angle;
	public Action m_onRotateCompleteOneRound;
	// Use this for initialization
	void Start () {
		angle = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if(GameSystem.IsPaused){
			return;
		}

		at = rotateAroundTarget.transform.position;
		distance = Vector3.Distance(at,transform.position);
		
		Vector3 tempAngle= new Vector3();
		
		tempAngle = transform.localEulerAngles;
		tempAngle.z += velocity * Time.deltaTime;
		
		angle +=velocity * Time.deltaTime;
		
		transform.localEulerAngles = tempAngle;
		
		Vector3 pos = new Vector3();
		
		pos = transform.localPosition;
		// The position follows the z rotation: at z = 90 and distance 2, pos becomes (0, 2).
		pos.x = Mathf.Cos((tempAngle.z * Mathf.Deg2Rad)) * distance;
		pos.y = Mathf.Sin((tempAngle.z * Mathf.Deg2Rad)) * distance;
			
		transform.localPosition = pos;
		
		// angle is counted apart from the Euler z. Subtracting 360 keeps the overshoot, so the
		// next round starts from it.
		if(angle > 360){
			angle -= 360;
			if(m_onRotateCompleteOneRound != null)
				m_onRotateCompleteOneRound();
		}
		
	
		
	}
}
