/*
 * Plays a looping music track and one-shot effects through two AudioSources on a single GameObject
 * created when Inst is first read. Effect clips load from Resources by their enum name and are
 * cached per type; turning a sound off only mutes its source.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects through two audio sources; each can be turned off.
/// </summary>
public class SoundManager
{
	private static SoundManager m_inst = null;
	public static SoundManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new SoundManager();
			}
			return m_inst;
		}
	}

	private AudioSource m_bgm;
	private AudioSource m_sfx;
	private Dictionary<Const.SoundType, AudioClip> m_clip = new Dictionary<Const.SoundType, AudioClip>();

	SoundManager()
	{
		GameObject go = new GameObject("SoundManager");
		m_bgm = go.AddComponent<AudioSource>();
		m_bgm.clip = Resources.Load<AudioClip>("Sound/Bgm");
		m_bgm.loop = true;
		m_sfx = go.AddComponent<AudioSource>();
	}

	public void PlaySfx(Const.SoundType type)
	{
		AudioClip clip;
		if (m_clip.TryGetValue(type, out clip) == false)
		{
			clip = Resources.Load<AudioClip>("Sound/" + type);
			m_clip.Add(type, clip);
		}
		m_sfx.PlayOneShot(clip);
	}

	public void SetEnableBgm(bool enable)
	{
		m_bgm.mute = !enable;
		// The constructor never starts the music, so the first enable is what plays it; a later
		// enable after a mute only unmutes.
		if (enable == true && m_bgm.isPlaying == false)
		{
			m_bgm.Play();
		}
	}

	public void SetEnableSfx(bool enable)
	{
		m_sfx.mute = !enable;
	}
}
