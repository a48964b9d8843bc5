/*
 * Runs screen fade and lobby transition tweens. Awake hides every tween object, and each Set call
 * shows its objects and plays the open or close animation; EndEffect deactivates the manager's own
 * object.
 */
using UnityEngine;

public class FadeInOutManager : MonoBehaviour 
{
	private static FadeInOutManager m_inst = null;
	/// <summary>
	/// The scene must contain an object named "FadeInOutManager" that carries this component.
	/// </summary>
	public static FadeInOutManager Inst
	{
		get
		{
			if(m_inst == null)
			{
				GameObject go = GameObject.Find("FadeInOutManager");
				m_inst = go.GetComponent<FadeInOutManager>();
			}

			return m_inst;
		}
	}

	/// <summary>
	/// Starts with every transition hidden, so nothing shows until a Set call turns it on.
	/// </summary>
	void Awake()
	{
		m_goTween.gameObject.SetActive(false);

		for (int i = 0; i < m_goTweenLobby.Length; i++)
		{
			m_goTweenLobby[i].gameObject.SetActive(false);
		}
	}

	public void SetFadeIn()
	{
		m_goTween.gameObject.SetActive(true);
		m_goTween.PlayTweenOpenAnim();
	}
	public void SetFadeOut()
	{
		m_goTween.gameObject.SetActive(true);
		m_goTween.PlayTweenCloseAnim();
	}
	public void SetLobbyIn()
	{
		for (int i = 0; i < m_goTweenLobby.Length; i++)
		{
			m_goTweenLobby[i].gameObject.SetActive(true);
			m_goTweenLobby[i].PlayTweenOpenAnim();
		}
	}
	public void SetLobbyOut()
	{
		for (int i = 0; i < m_goTweenLobby.Length; i++)
		{
			m_goTweenLobby[i].gameObject.SetActive(true);
			m_goTweenLobby[i].PlayTweenCloseAnim();
		}
	}

	public TweenController m_goTween;
	public TweenController[] m_goTweenLobby;

	public void EndEffect()
	{
		gameObject.SetActive(false);
	}
}
