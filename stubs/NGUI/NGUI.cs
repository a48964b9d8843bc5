// Stand-in for the NGUI user-interface plug-in (third-party, not served): widgets, panel, scroll
// view, grid, camera, tweens and NGUITools. Only the members the scripts call, plain behaviour.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100, height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget { public string spriteName = string.Empty; }

public partial class UILabel : UIWidget { public string text = string.Empty; }

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIPanel : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the scroll view's content back to its start.</summary>
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

/// <summary>Springs a panel's local position toward a target over the frames that follow.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
		if (Vector3.Distance(transform.localPosition, target) < 0.01f) { transform.localPosition = target; enabled = false; }
	}
}

/// <summary>Lays the active children out in rows of maxPerLine cells when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 4;
	public float cellWidth = 200, cellHeight = 200;
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3((i % maxPerLine) * cellWidth, -(i / maxPerLine) * cellHeight, 0);
			i++;
		}
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
}

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent, reset to the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

/// <summary>
/// Plays from its start once enabled, after its delay, over its duration by Time, and disables
/// itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1;
	private bool m_started;
	private float m_startTime;
	public float tweenFactor { get; private set; }

	public void ResetToBeginning()
	{
		m_started = false;
		tweenFactor = 0;
		Sample(0);
	}

	void Update()
	{
		if (!m_started) { m_started = true; m_startTime = Time.time + delay; }
		if (Time.time < m_startTime) return;
		tweenFactor = duration > 0 ? Mathf.Clamp01((Time.time - m_startTime) / duration) : 1;
		Sample(tweenFactor);
		if (tweenFactor >= 1) { m_started = false; enabled = false; }
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, f);
	}
}
