using UnityEngine;
using LitJson;

public static class Util
{
	// The game runs in play mode only (no editor here), so inspector edits never drive the objects.
	public static bool IsOnInspectorChangedOnly
	{
		get { return false; }
	}

	// Data files and saved arrays are JSON arrays of records (what JsonMapper.ToJson writes for a T[]).
	public static T[] readData<T>(string _text)
	{
		// Null or empty text and a null parse both give an empty array, never null.
		if (string.IsNullOrEmpty(_text))
			return new T[0];

		T[] _data = JsonMapper.ToObject<T[]>(_text);
		return (_data != null) ? _data : new T[0];
	}

	// Picks an index with a chance proportional to its weight; an index of weight 0 is never picked.
	public static int Choose(int[] _weights)
	{
		int _total = 0;
		// Negative weights count as 0. Example: {3,0,1} with pick 0-2 gives 0, and pick 3 gives 2.
		// A total of 0 returns index 0.
		for (int i = 0; i < _weights.Length; ++i)
			_total += Mathf.Max(_weights[i], 0);

		if (_total <= 0)
			return 0;

		int _pick = Random.Range(0, _total);
		for (int i = 0; i < _weights.Length; ++i)
		{
			if (_weights[i] <= 0)
				continue;
			if (_pick < _weights[i])
				return i;
			_pick -= _weights[i];
		}
		return _weights.Length - 1;
	}

	public static void RemoveAt<T>(ref T[] _array, int _index)
	{
		// _index must be inside the array, or the copy overruns the shorter result.
		T[] _result = new T[_array.Length - 1];
		for (int i = 0, j = 0; i < _array.Length; ++i)
		{
			if (i == _index)
				continue;
			_result[j++] = _array[i];
		}
		_array = _result;
	}

	// World size of the tk2d sprite on the object: its bounds scaled by the object's and its parents' scales.
	public static Vector3 Gettk2dSpriteSize(this GameObject _go)
	{
		tk2dBaseSprite _sprite = _go.GetComponent<tk2dBaseSprite>();
		if (_sprite == null)
			return Vector3.zero;

		Vector3 _size = _sprite.GetBounds().size;
		// Multiplies by every ancestor's local scale and ignores rotation.
		for (Transform t = _go.transform; t != null; t = t.parent)
		{
			Vector3 _scale = t.localScale;
			_size.x *= _scale.x;
			_size.y *= _scale.y;
			_size.z *= _scale.z;
		}
		return _size;
	}

	public static void Settk2dTextMesh(tk2dTextMesh _textMesh, string _text)
	{
		if (_textMesh == null)
			return;

		_textMesh.text = _text;
		_textMesh.Commit();
	}

	// Moves a shown number towards its target each frame, by a share of the gap (_speed per second).
	public static float FloatUpdate(float _from, float _to, float _speed)
	{
		// Min keeps a long frame from overshooting. Example: speed 5 at dt 0.02 closes 10% of the
		// gap.
		return _from + (_to - _from) * Mathf.Min(1f, Time.deltaTime * _speed);
	}
}
