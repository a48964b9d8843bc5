using UnityEngine;

/// <summary>
/// Base of the lobby pages. SetPageMyself tells a page that it is now shown (true) or left (false).
/// </summary>
public class PageListPage : MonoBehaviour
{
	protected bool m_isMyself = false;
	public bool isMyself { get { return m_isMyself; } }

	public virtual void Reload()
	{
	}

	public virtual void SetPageMyself(bool myself)
	{
		m_isMyself = myself;
	}
}
