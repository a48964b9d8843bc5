/*
 * Builds the game tables once, on the first read of Inst, from text assets loaded through
 * Resources. Each table skips its header and blank lines and splits rows on commas. Load fills
 * each dictionary by id, then attaches every StageBlock row to its StageInfo by stage number, so
 * StageInfo is read first. A duplicate id makes Dictionary.Add throw ArgumentException. A
 * StageBlock row naming an unknown stage throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game tables from the CSV text assets once, on first use. Each table's first line is
/// its header.
/// </summary>
public class CSVManager
{
	private static CSVManager m_inst = null;
	public static CSVManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new CSVManager();
				// Loading happens once per instance. After ResetAll clears m_inst, the next access
				// loads all tables again.
				m_inst.Load();
			}
			return m_inst;
		}
	}

	public Dictionary<int, CSVCharInfo> charInfo = new Dictionary<int, CSVCharInfo>();
	public Dictionary<int, CSVSkillInfo> skillInfo = new Dictionary<int, CSVSkillInfo>();
	public Dictionary<int, CSVBlockInfo> blockInfo = new Dictionary<int, CSVBlockInfo>();
	public Dictionary<CSVSystemValue.Key, CSVSystemValue> systemValue = new Dictionary<CSVSystemValue.Key, CSVSystemValue>();
	public Dictionary<int, CSVInAppPurchaseInfo> inAppPurchaseInfo = new Dictionary<int, CSVInAppPurchaseInfo>();
	/// <summary>
	/// Sorted by stage number, so iterating over it visits the stages in order.
	/// </summary>
	public SortedDictionary<int, CSVStageInfo> stageInfo = new SortedDictionary<int, CSVStageInfo>();

	void Load()
	{
		foreach (string[] row in ReadTable("CharInfo"))
		{
			CSVCharInfo csv = new CSVCharInfo(row);
			charInfo.Add(csv.id, csv);
		}
		foreach (string[] row in ReadTable("SkillInfo"))
		{
			CSVSkillInfo csv = new CSVSkillInfo(row);
			skillInfo.Add(csv.id, csv);
		}
		foreach (string[] row in ReadTable("BlockInfo"))
		{
			CSVBlockInfo csv = new CSVBlockInfo(row);
			blockInfo.Add(csv.id, csv);
		}
		foreach (string[] row in ReadTable("SystemValue"))
		{
			CSVSystemValue csv = new CSVSystemValue(row);
			systemValue.Add(csv.key, csv);
		}
		foreach (string[] row in ReadTable("InAppPurchaseInfo"))
		{
			CSVInAppPurchaseInfo csv = new CSVInAppPurchaseInfo(row);
			inAppPurchaseInfo.Add(csv.id, csv);
		}
		foreach (string[] row in ReadTable("StageInfo"))
		{
			CSVStageInfo csv = new CSVStageInfo(row);
			stageInfo.Add(csv.stageNum, csv);
		}
		foreach (string[] row in ReadTable("StageBlock"))
		{
			CSVStageBlock csv = new CSVStageBlock(row);
			stageInfo[csv.stageNum].AddBlock(csv);
		}
	}

	public static List<string[]> ReadTable(string name)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			// A missing asset only logs an error, so that table stays empty.
			Debug.LogError("[CSVManager] None table : " + name);
			return rows;
		}

		// Trim on each line also removes the '\r' of CRLF files.
		string[] lines = asset.text.Split('\n');
		for (int i = 1; i < lines.Length; ++i)
		{
			string line = lines[i].Trim();
			if (line.Length == 0)
			{
				continue;
			}
			// There is no quoting, so a field cannot hold a comma.
			rows.Add(line.Split(','));
		}
		return rows;
	}

	/// <summary>
	/// A settings table: one name and its value a row.
	/// </summary>
	public static Dictionary<string, string> ReadSetting(string name)
	{
		Dictionary<string, string> setting = new Dictionary<string, string>();
		foreach (string[] row in ReadTable(name))
		{
			// A later row with the same name overwrites the earlier one.
			setting[row[0]] = row[1];
		}
		return setting;
	}

	public static int ToInt(string text)
	{
		// Spaces are trimmed. An empty or non-numeric field throws FormatException.
		return int.Parse(text.Trim());
	}
}

/// <summary>
/// One integer parameter of a table row.
/// </summary>
public class CSVParam
{
	public int Data;

	public static CSVParam[] Parse(string[] row, int start, int count)
	{
		CSVParam[] param = new CSVParam[count];
		for (int i = 0; i < count; ++i)
		{
			param[i] = new CSVParam();
			param[i].Data = CSVManager.ToInt(row[start + i]);
		}
		return param;
	}
}
