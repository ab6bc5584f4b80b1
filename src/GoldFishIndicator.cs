using UnityEngine;

// The glow shown on a gold fish that carries coins; FishCreature sizes it to the fish.
public class GoldFishIndicator : MonoBehaviour
{
	public void setSpriteSize(float _size)
	{
		foreach (tk2dBaseSprite _sprite in GetComponentsInChildren<tk2dBaseSprite>())
		{
			_sprite.scale = new Vector3(_size, _size, 1f);
		}
	}
}
