/// <summary>
/// The best point of one stage, and whether it still has to be sent to the server.
/// </summary>
public class StageData
{
	private int m_stageNum;
	private int m_gamePoint;
	private bool m_isModified;
	public int stageNum { get { return m_stageNum; } }
	public int gamePoint { get { return m_gamePoint; } }
	public bool isModified { get { return m_isModified; } set { m_isModified = value; } }

	/// <summary>
	/// One star for each of the stage's three point thresholds that the point reaches.
	/// </summary>
	public int starCount
	{
		get
		{
			CSVStageInfo csv;
			if (CSVManager.Inst.stageInfo.TryGetValue(m_stageNum, out csv) == false)
			{
				return 0;
			}

			int count = 0;
			for (int i = 0; i < csv.starPoint.Length; ++i)
			{
				if (m_gamePoint >= csv.starPoint[i])
				{
					count++;
				}
			}
			return count;
		}
	}

	public void Set(int stageNum, int gamePoint, bool modified)
	{
		m_stageNum = stageNum;
		m_gamePoint = gamePoint;
		m_isModified = modified;
	}
}
