using System.Collections.Generic;

/// <summary>
/// StageInfo row: stageNum, ballCount, charId, the points for one, two and three stars; the
/// StageBlock rows add the boxes of each turn.
/// </summary>
public class CSVStageInfo
{
	public int stageNum;
	public int ballCount;
	public int charId;
	public int[] starPoint = new int[3];
	public SortedDictionary<int, List<CSVStageBlock>> turnList = new SortedDictionary<int, List<CSVStageBlock>>();

	public int turnCount { get { return turnList.Count; } }

	public CSVStageInfo(string[] row)
	{
		stageNum = CSVManager.ToInt(row[0]);
		ballCount = CSVManager.ToInt(row[1]);
		charId = CSVManager.ToInt(row[2]);
		for (int i = 0; i < 3; ++i)
		{
			starPoint[i] = CSVManager.ToInt(row[3 + i]);
		}
	}

	public void AddBlock(CSVStageBlock csv)
	{
		if (turnList.ContainsKey(csv.turn) == false)
		{
			turnList.Add(csv.turn, new List<CSVStageBlock>());
		}
		turnList[csv.turn].Add(csv);
	}

	public List<CSVStageBlock> GetTurn(int turn)
	{
		List<CSVStageBlock> list;
		if (turnList.TryGetValue(turn, out list) == false)
		{
			list = new List<CSVStageBlock>();
		}
		return list;
	}
}

/// <summary>
/// StageBlock row: stageNum, turn, x cell, blockId, durability, challengeColor.
/// </summary>
public class CSVStageBlock
{
	public int stageNum;
	public int turn;
	public int x;
	public int blockId;
	public int duration;
	public int challengeColor;

	public CSVStageBlock(string[] row)
	{
		stageNum = CSVManager.ToInt(row[0]);
		turn = CSVManager.ToInt(row[1]);
		x = CSVManager.ToInt(row[2]);
		blockId = CSVManager.ToInt(row[3]);
		duration = CSVManager.ToInt(row[4]);
		challengeColor = CSVManager.ToInt(row[5]);
	}
}
