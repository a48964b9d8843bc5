using System;
using UnityEngine;

/// <summary>
/// The tweens that play together when an object opens or closes.
/// </summary>
[Serializable]
public class TweenAnimList
{
	public TweenScale[] tweenScaleList;
	public TweenPosition[] tweenPositionList;
	public TweenAlpha[] tweenAlphaList;

	public void Play()
	{
		Play(tweenScaleList);
		Play(tweenPositionList);
		Play(tweenAlphaList);
	}

	static void Play(UITweener[] list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Length; ++i)
		{
			list[i].ResetToBeginning();
			list[i].enabled = true;
		}
	}
}

/// <summary>
/// Plays an object's open or close tweens from the start.
/// </summary>
public class TweenController : MonoBehaviour
{
	public TweenAnimList tweenOpenAnim;
	public TweenAnimList tweenCloseAnim;

	public void PlayTweenOpenAnim()
	{
		if (tweenOpenAnim != null)
		{
			tweenOpenAnim.Play();
		}
	}

	public void PlayTweenCloseAnim()
	{
		if (tweenCloseAnim != null)
		{
			tweenCloseAnim.Play();
		}
	}
}
