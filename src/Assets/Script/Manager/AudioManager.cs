/*
 * Each Audio, LoopAudio and Music value gets an AudioSource built once in init, so play calls are
 * dictionary lookups. Music needs ChangeBGM first: it sets m_hasMusic and the current track, and
 * until then PlayBGM, StopBGM and TuneDownBgm return at once. ChangeBGM, and PlayBGM and StopBGM
 * once past their checks, begin with StopAllCoroutines, so a fade still running is cut off before
 * it can change the volume again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Sound effects. SFX_NONE comes first: it is the "no sound" value, and Creature.m_dieSFX holds it unless set.
public enum Audio
{
	SFX_NONE,
	SFX_BOOST_BLASTER,
	SFX_BUTTON_CLICK,
	SFX_CATCH_MINE,
	SFX_CLOSE_ARM,
	SFX_COMBO_MUL_ADD,
	SFX_DIVE_BURST,
	SFX_FIREBALL_SHOOT,
	SFX_FLOAT_BURST,
	SFX_GEAR_ROTATE,
	SFX_GEAR_ROTATE_2,
	SFX_GOLD_FISH_COLLECT,
	SFX_HIT_REVIVE,
	SFX_IAP_SUCCESS,
	SFX_KILL_ELECT_ITEM,
	SFX_MINE_DROP_WATER,
	SFX_MINE_TRANSFORM_TO_TORPEDO,
	SFX_MINE_UP_WATER,
	SFX_OBSTACLE_HIT,
	SFX_PLAY,
	SFX_REFILL_ENERGY,
	SFX_SHIELD_BREAK,
	SFX_THROW_MINE,
	SFX_WEAPON_MORTAR,
	SFX_WEAPON_MORTAR_EXPLODE,
	SFX_WEAPON_NINJA_DART,
	SFX_WEAPON_NINJA_DART_BOUNCE,
	SFX_WEAPON_PENETRATOR,
	SFX_WEAPON_SELECTED,
	SFX_WEAPON_SIDEWINDER,
	SFX_WEAPON_SIDE_BLADE,
	SFX_WEAPON_SPIKE,
	SFX_WEAPON_SPIN_BLADE,
	SFX_WEAPON_WING,
	SFX_WEAPON_WING_LOAD,
	UI_BEST_RESULT,
	UI_BOOST_LOCKSELECT,
	UI_BOOST_OPEN,
	UI_BOOST_SELECT,
	UI_BOOST_UNLOCK,
	UI_BOOST_UNSELECT,
	UI_COIN_FLY,
	UI_ENDGAME_DOUBLE_COIN,
	UI_ENDGAME_IN,
	UI_ENDGAME_MULTIPLIER,
	UI_ENDGAME_NUMBER_ROLLING,
	UI_ENDGAME_OUT,
	UI_EXTEND_SHOP_ITEM,
	UI_GEM_FLY,
	UI_GOTO_SHOP_PREMIUM,
	UI_SELECT_ZONE,
	UI_UPGRADE_SUCCESS
}

public enum LoopAudio
{
	SFX_LOOP_BOOST_LAUNCHER,
	SFX_LOOP_ITEM_ARM,
	SFX_LOOP_ITEM_ELEC,
	SFX_LOOP_REVIVE,
	SFX_LOOP_WEAPON_SAW,
	SFX_LOOP_WEAPON_SPIN_BLADE
}

// MUSIC_1 menus and shop, MUSIC_2 the dive, MUSIC_3 the torpedo ride back up.
public enum Music
{
	MUSIC_1,
	MUSIC_2,
	MUSIC_3
}

// Plays the game's sounds through one AudioSource per sound, on child objects named after it.
// The music and sound switches are kept in PlayerPrefs.
public class AudioManager : MonoSingleton<AudioManager>
{
	public const string MUSIC_PREF_KEY = "AUDIO_BGM_ON";
	public const string SOUND_PREF_KEY = "AUDIO_SFX_ON";
	private const float FADE_DURATION = 0.5f;

	[HideInInspector]
	public bool m_bgmOnOff = true;
	[HideInInspector]
	public bool m_sfxOnOff = true;

	private Dictionary<Audio, AudioSource> m_soundSources;
	private Dictionary<LoopAudio, AudioSource> m_loopSources;
	private Dictionary<Music, AudioSource> m_musicSources;

	private bool m_hasMusic = false;
	private Music m_currentMusic = Music.MUSIC_1;

	/// <summary>
	/// Runs once through MonoSingleton's initOnce; a missing key reads as 1, so both switches start
	/// on for a new player.
	/// </summary>
	protected override void init()
	{
		base.init();
		m_bgmOnOff = PlayerPrefs.GetInt(MUSIC_PREF_KEY, 1) == 1;
		m_sfxOnOff = PlayerPrefs.GetInt(SOUND_PREF_KEY, 1) == 1;

		m_soundSources = new Dictionary<Audio, AudioSource>();
		// GetValues gives every member, so a new Audio value gets its source here; SFX_NONE gets
		// none, which is why PlaySoundEffect checks for it before the lookup.
		foreach (Audio _sound in Enum.GetValues(typeof(Audio)))
		{
			if (_sound != Audio.SFX_NONE)
				m_soundSources[_sound] = createSource(_sound.ToString(), false);
		}

		m_loopSources = new Dictionary<LoopAudio, AudioSource>();
		foreach (LoopAudio _loop in Enum.GetValues(typeof(LoopAudio)))
			m_loopSources[_loop] = createSource(_loop.ToString(), true);

		m_musicSources = new Dictionary<Music, AudioSource>();
		foreach (Music _music in Enum.GetValues(typeof(Music)))
			m_musicSources[_music] = createSource(_music.ToString(), true);
	}

	public void startLoadData(Action _callback)
	{
		if (_callback != null)
			_callback();
	}

	private AudioSource createSource(string _name, bool _loop)
	{
		GameObject _go = new GameObject(_name);
		_go.transform.parent = transform;
		AudioSource _source = _go.AddComponent<AudioSource>();
		_source.loop = _loop;
		return _source;
	}

	#region Sound effects
	public void PlaySoundEffect(Audio _sound)
	{
		if (!m_sfxOnOff || _sound == Audio.SFX_NONE)
			return;

		// Stop then Play restarts the clip, so a repeat cuts the previous play short instead of
		// overlapping it.
		AudioSource _source = m_soundSources[_sound];
		_source.Stop();
		_source.Play();
	}

	public void PlayLoopSound(LoopAudio _loop)
	{
		if (!m_sfxOnOff)
			return;

		AudioSource _source = m_loopSources[_loop];
		// A loop already playing is left alone, so calling this every frame keeps one unbroken
		// loop.
		if (!_source.isPlaying)
			_source.Play();
	}

	public void StopLoopSound(LoopAudio _loop)
	{
		m_loopSources[_loop].Stop();
	}

	public void StopAllLoopSound()
	{
		foreach (AudioSource _source in m_loopSources.Values)
			_source.Stop();
	}

	public void ToggleSFX()
	{
		m_sfxOnOff = !m_sfxOnOff;
		PlayerPrefs.SetInt(SOUND_PREF_KEY, m_sfxOnOff ? 1 : 0);

		if (!m_sfxOnOff)
			StopAllLoopSound();
	}
	#endregion

	#region Music
	public void ChangeBGM(Music _music)
	{
		StopAllCoroutines();
		foreach (KeyValuePair<Music, AudioSource> _pair in m_musicSources)
		{
			// The chosen track is not stopped, so changing to the track already playing keeps it
			// going from where it is.
			if (_pair.Key != _music)
				_pair.Value.Stop();
		}

		m_hasMusic = true;
		m_currentMusic = _music;

		AudioSource _source = m_musicSources[_music];
		// This also restores full volume after a fade that StopAllCoroutines cut short.
		_source.volume = 1f;
		// With music off the track is only chosen; turning music on later starts it through
		// PlayBGM.
		if (m_bgmOnOff && !_source.isPlaying)
			_source.Play();
	}

	public void PlayBGM(bool _fade)
	{
		if (!m_bgmOnOff || !m_hasMusic)
			return;

		StopAllCoroutines();
		AudioSource _source = m_musicSources[m_currentMusic];
		// A playing track keeps its position and starts the fade from its current volume; a
		// stopped one restarts, from 0 when fading in.
		if (!_source.isPlaying)
		{
			_source.volume = _fade ? 0f : 1f;
			_source.Play();
		}
		if (_fade)
			StartCoroutine(fadeBgm(_source, 1f, false));
		else
			_source.volume = 1f;
	}

	public void StopBGM(bool _fade)
	{
		if (!m_hasMusic)
			return;

		StopAllCoroutines();
		AudioSource _source = m_musicSources[m_currentMusic];
		// A fade stops the source at its end (_stopAtEnd true); without a fade, or when nothing
		// plays, it stops at once.
		if (_fade && _source.isPlaying)
			StartCoroutine(fadeBgm(_source, 0f, true));
		else
			_source.Stop();
	}

	// Lowers the music to a share of its full volume (the end of a run); ChangeBGM brings it back up.
	public void TuneDownBgm(float _volume)
	{
		if (!m_hasMusic)
			return;

		m_musicSources[m_currentMusic].volume = _volume;
	}

	public void ToggleBGM()
	{
		m_bgmOnOff = !m_bgmOnOff;
		PlayerPrefs.SetInt(MUSIC_PREF_KEY, m_bgmOnOff ? 1 : 0);

		if (m_bgmOnOff)
			PlayBGM(false);
		else
			StopBGM(false);
	}

	// In real time, so that a paused game (time scale 0) still fades.
	private IEnumerator fadeBgm(AudioSource _source, float _to, bool _stopAtEnd)
	{
		// Starting from the present volume lets a fade begin anywhere: from 0.4 toward 1, at 0.25
		// s real time _t is 0.5 and the volume is 0.4 + 0.6 × 0.5 = 0.7.
		float _from = _source.volume;
		float _start = Time.realtimeSinceStartup;
		float _t = 0f;
		while (_t < 1f)
		{
			// Each step waits a frame; _t is capped at 1, so the last step sets exactly _to and
			// ends the loop.
			yield return null;
			_t = Mathf.Min(1f, (Time.realtimeSinceStartup - _start) / FADE_DURATION);
			_source.volume = _from + (_to - _from) * _t;
		}
		if (_stopAtEnd)
			_source.Stop();
	}
	#endregion
}
