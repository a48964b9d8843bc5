using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings by key, from the Strings table.
/// </summary>
public class ExLocalization
{
	private static ExLocalization m_instance = null;
	public static ExLocalization Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ExLocalization();
			}
			return m_instance;
		}
	}

	private Dictionary<string, string> m_string = new Dictionary<string, string>();

	ExLocalization()
	{
		foreach (string[] row in CSVManager.ReadTable("Strings"))
		{
			// The text may hold commas of its own.
			m_string[row[0]] = string.Join(",", row, 1, row.Length - 1).Replace("\\n", "\n");
		}
	}

	public string GetString(string key)
	{
		string text;
		if (m_string.TryGetValue(key, out text) == false)
		{
			Debug.LogError("[ExLocalization] None key : " + key);
			return key;
		}
		return text;
	}
}
