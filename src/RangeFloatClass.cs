/*
 * Holds a serialized float range, and each read of getValue draws a new random number within it.
 */
using UnityEngine;

[System.Serializable]
public class RangeFloatClass
{
	public float min;
	public float max;

	public float getValue
	{
		get { return Random.Range(min, max); }
	}
}
