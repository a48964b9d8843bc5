using System.Collections.Generic;

/// <summary>
/// A request to the game server: its command and form fields.
/// </summary>
public class Post
{
	private string m_command;
	public string command { get { return m_command; } }
	private Dictionary<string, string> m_fields = new Dictionary<string, string>();
	public Dictionary<string, string> fields { get { return m_fields; } }

	public Post(string command)
	{
		m_command = command;
	}

	public void AddField(string name, string value)
	{
		m_fields[name] = value;
	}

	public void AddField(string name, int value)
	{
		m_fields[name] = value.ToString();
	}
}
