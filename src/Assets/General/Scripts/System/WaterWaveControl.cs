using System.Runtime.CompilerServices;
using UnityEngine;

public class WaterWaveControl : Singleton<WaterWaveControl>
{
	float[] newHeight;
	float[] velocity;
	Vector2[] vertex;

	private int size;
	
	public float velocityDamping = 0.999999f;
	public float timeScale = 80f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void WaterWaveRepeatRate()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}
	
	public void SetWaveScale(float scale, float posX)
	{

	}
}
