/*
 * Resizes a tk2dUIItem's BoxCollider in x and y to enclose every active tk2dBaseSprite on the item
 * or below it, keeping the collider's depth and z centre. Without a collider or a sprite, nothing
 * changes.
 */
using UnityEngine;

public static class tk2dUIItemHelper
{
	// Fits the item's box collider around the sprites it shows, after they changed size (an extended shop row).
	public static void FixColliderBounds(tk2dUIItem _uiItem)
	{
		BoxCollider _collider = _uiItem.GetComponent<BoxCollider>();
		if (_collider == null)
			return;

		Vector3 _itemPosition = _uiItem.transform.position;
		Vector3 _min = Vector3.zero;
		Vector3 _max = Vector3.zero;
		bool _found = false;
		foreach (tk2dBaseSprite _sprite in _uiItem.GetComponentsInChildren<tk2dBaseSprite>())
		{
			Bounds _bounds = _sprite.GetBounds();
			// Moves sprite-local bounds into the item's frame: a 1x1 sprite at item+(2,0) spans x
			// 1.5 to 2.5.
			Vector3 _offset = _sprite.transform.position - _itemPosition;
			Vector3 _spriteMin = _bounds.min + _offset;
			Vector3 _spriteMax = _bounds.max + _offset;
			if (!_found)
			{
				_min = _spriteMin;
				_max = _spriteMax;
				_found = true;
				continue;
			}
			_min = new Vector3(Mathf.Min(_min.x, _spriteMin.x), Mathf.Min(_min.y, _spriteMin.y), Mathf.Min(_min.z, _spriteMin.z));
			_max = new Vector3(Mathf.Max(_max.x, _spriteMax.x), Mathf.Max(_max.y, _spriteMax.y), Mathf.Max(_max.z, _spriteMax.z));
		}
		if (!_found)
			return;

		Vector3 _size = _max - _min;
		_size.z = _collider.size.z;
		// Two sprites spanning x -0.5 to 2.5 give centre x 1 and width 3.
		_collider.center = new Vector3((_min.x + _max.x) / 2f, (_min.y + _max.y) / 2f, _collider.center.z);
		_collider.size = _size;
	}
}
