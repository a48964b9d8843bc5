/// <summary>
/// Lazily created singleton that holds a session cookie string, stored and read back unchanged, and
/// a SimulatePlay flag for the process.
/// </summary>
public class GameGlobalManager
{
	private static GameGlobalManager m_Instance = null; 

	public string m_sessionIdent;

	public bool SimulatePlay;

	public static GameGlobalManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GameGlobalManager();
			}
			return m_Instance;
		}
	}

	public void Reset()
	{
	}

	public void SetSessionCookie(string s)
	{
		m_sessionIdent = s;
	}

	public string GetSessionCookie()
	{
		return m_sessionIdent;
	}
}
