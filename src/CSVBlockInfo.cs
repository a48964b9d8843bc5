/// <summary>
/// BlockInfo row: id, the box class that plays it, param0..3 and whether it counts as a box for
/// the stage clear and the destroy points (1 or 0).
/// </summary>
public class CSVBlockInfo
{
	public int id;
	public string className;
	public CSVParam[] param;
	public bool boxCount;

	public CSVBlockInfo(string[] row)
	{
		id = CSVManager.ToInt(row[0]);
		className = row[1];
		param = CSVParam.Parse(row, 2, 4);
		boxCount = CSVManager.ToInt(row[6]) == 1;
	}
}
