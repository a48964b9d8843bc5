// Stand-in for the game's server (not rebuilt): it takes a Post in process, keeps the stage
// points that each player sent, and answers with the XML that UserStage reads, plus a session id.
using System.Collections.Generic;
using System.Text;

public static class GameServer
{
	static readonly Dictionary<string, SortedDictionary<int, int>> m_stagePoint = new Dictionary<string, SortedDictionary<int, int>>();
	static readonly HashSet<string> m_session = new HashSet<string>();
	static int m_sessionCount;

	/// <summary>Answers a save with a stage node per saved stage, a load with the stage_list.
	/// An unknown session cookie gets a new session.</summary>
	public static string Receive(string serverName, Post post, string cookie, out string sessionCookie)
	{
		if (cookie == null || !m_session.Contains(cookie))
		{
			cookie = serverName + "-session-" + (++m_sessionCount);
			m_session.Add(cookie);
		}
		sessionCookie = cookie;

		string id;
		if (!post.fields.TryGetValue("id", out id))
		{
			return "<error>no id</error>";
		}
		if (!m_stagePoint.TryGetValue(id, out SortedDictionary<int, int> points))
		{
			points = m_stagePoint[id] = new SortedDictionary<int, int>();
		}

		var xml = new StringBuilder("<result>");
		if (post.command == "save")
		{
			int count = int.Parse(post.fields["stagecount"]);
			for (int i = 0; i < count; i++)
			{
				int num = int.Parse(post.fields[string.Format("s_no[{0}]", i)]);
				int point = int.Parse(post.fields[string.Format("s_p[{0}]", i)]);
				points[num] = point;
				xml.AppendFormat("<stage num=\"{0}\"/>", num);
			}
		}
		else if (post.command == "load")
		{
			xml.Append("<stage_list>");
			foreach (var pair in points) xml.AppendFormat("<stage no=\"{0}\" p=\"{1}\"/>", pair.Key, pair.Value);
			xml.Append("</stage_list>");
		}
		else
		{
			return "<error>unknown command " + post.command + "</error>";
		}
		return xml.Append("</result>").ToString();
	}
}
