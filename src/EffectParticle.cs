using UnityEngine;

/// <summary>
/// A particle effect that reports playing for m_playingTime seconds after Play.
/// </summary>
public class EffectParticle : MonoBehaviour
{
	public float m_playingTime = 0.5f;
	private float m_startTime;
	private bool m_playing = false;

	public void Play()
	{
		m_startTime = Time.time;
		m_playing = true;
	}

	public void Stop()
	{
		m_playing = false;
	}

	public bool IsPlaying()
	{
		return m_playing && (Time.time - m_startTime) < m_playingTime;
	}
}
