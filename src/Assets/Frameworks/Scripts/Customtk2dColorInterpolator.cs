/*
 * Fades a tk2d sprite's color or alpha over time with an iTween value tween on this GameObject, or
 * sets the color at once. ChangeColor and ChangeAlpha stop any tween already on the object and
 * store one completion callback in m_colorDoneCallback. They then start a tween that passes each
 * interpolated Color to onUpdateChangeColor and ends by calling onChangeColorDone. iTween reaches
 * those two handlers by the names given as strings in the hash, so renaming either method stops
 * the tween from reaching it.
 */
using UnityEngine;

public class Customtk2dColorInterpolator : MonoBehaviour
{
	public tk2dBaseSprite m_sprite;

	/// <summary>
	/// Returns false, without storing or calling _callback, when there is no sprite or the sprite
	/// already has exactly _chgColor. Otherwise it returns true once the tween has started.
	/// </summary>
	public bool ChangeColor(Color _chgColor, iTween.EaseType _easeType, float _time, onVoidFunc _callback = null)
	{
		if(m_sprite == null)
		{
			return false;
		}

		if(_chgColor == m_sprite.color)
		{
			return false;
		}

		// Stopping clears every iTween on this GameObject, not only color tweens. The stopped
		// tween's callback is then overwritten below, so it is never called.
		if(iTween.Count(this.gameObject) > 0)
		{
			iTween.Stop(this.gameObject);
		}
		m_colorDoneCallback = _callback;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", m_sprite.color, "to", _chgColor , "time", _time, "easeType", _easeType, "onupdatetarget", this.gameObject, "onupdate", "onUpdateChangeColor","oncomplete", "onChangeColorDone","oncompletetarget", this.gameObject));
		return true;
	}

	/// <summary>
	/// Sets the color at once with no callback. A running tween is not stopped and keeps writing
	/// its own values on later updates.
	/// </summary>
	public void ChangeColorDirectly(Color _chgColor)
	{
		if(m_sprite == null)
		{
			return;
		}
		
		if(_chgColor == m_sprite.color)
		{
			return;
		}
		m_sprite.color = _chgColor;
	}

	private void onUpdateChangeColor(Color _nowColor)
	{
		m_sprite.color = _nowColor;
	}

	public delegate void onVoidFunc();
	public onVoidFunc m_colorDoneCallback;
	/// <summary>
	/// The stored callback is cleared before it is invoked, so the callback can start another
	/// ChangeColor or ChangeAlpha without its new callback being wiped afterwards.
	/// </summary>
	private void onChangeColorDone()
	{
		if(m_colorDoneCallback != null)
		{
			onVoidFunc _callback = m_colorDoneCallback;
			m_colorDoneCallback = null;
			_callback();
		}
	}

	/// <summary>
	/// Only alpha is tweened, because the target keeps the current RGB. For example, (1, 0.5, 0, 1)
	/// with _newAlpha 0.2 tweens to (1, 0.5, 0, 0.2). It returns false under the same conditions as
	/// ChangeColor.
	/// </summary>
	public bool ChangeAlpha(float _newAlpha, iTween.EaseType _easeType, float _time, onVoidFunc _callback = null)
	{
		if(m_sprite == null)
		{
			return false;
		}

		if(_newAlpha == m_sprite.color.a)
		{
			return false;
		}

		Color _newColor = m_sprite.color;
		_newColor.a = _newAlpha;

		if(iTween.Count(this.gameObject) > 0)
		{
			iTween.Stop(this.gameObject);
		}
		m_colorDoneCallback = _callback;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", m_sprite.color, "to", _newColor , "time", _time, "easeType", _easeType, "onupdatetarget", this.gameObject, "onupdate", "onUpdateChangeColor","oncomplete", "onChangeColorDone","oncompletetarget", this.gameObject));
		return true;
		
	}

	public void ChangeAlphaDirectly(float _newAlpha)
	{
		if(m_sprite == null)
		{
			return ;
		}
		
		if(_newAlpha == m_sprite.color.a)
		{
			return ;
		}
		
		Color _newColor = m_sprite.color;
		_newColor.a = _newAlpha;
		m_sprite.color = _newColor;
	}
}
