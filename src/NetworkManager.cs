using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Sends a Post to the game server named in the Network settings and hands its XML answer on. The
/// session cookie goes with each request, and the one the server returns is kept.
/// </summary>
public class NetworkManager
{
	private static NetworkManager m_inst = null;
	public static NetworkManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new NetworkManager();
			}
			return m_inst;
		}
	}

	public enum GameServerType
	{
		Release = 0,
		QA,
		Dev,
	}

	public delegate void Callback(XmlNode node);

	private GameServerType m_serverType;
	private string m_serverName;
	public GameServerType ServerType { get { return m_serverType; } }
	public string ServerName { get { return m_serverName; } }

	NetworkManager()
	{
		Dictionary<string, string> setting = CSVManager.ReadSetting("Network");
		m_serverType = (GameServerType)Enum.Parse(typeof(GameServerType), setting["type"]);
		m_serverName = setting["name"];
	}

	/// <summary>
	/// The callback gets the answer's root node, or null when the server answered with an error.
	/// </summary>
	public void Send(Post post, Callback callback)
	{
		string cookie;
		string answer = GameServer.Receive(m_serverName, post, GameGlobalManager.Instance.GetSessionCookie(), out cookie);
		GameGlobalManager.Instance.SetSessionCookie(cookie);

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(answer);
		XmlNode node = doc.DocumentElement;
		if (node.Name == "error")
		{
			Debug.LogError("[NetworkManager] " + post.command + " : " + node.InnerText);
			node = null;
		}
		if (callback != null)
		{
			callback(node);
		}
	}
}
