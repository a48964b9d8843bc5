/// <summary>
/// CharInfo row: id, ballSpriteName, size, speed, rotation.
/// </summary>
public class CSVCharInfo
{
	public int id;
	public string ballSpriteName;
	public int size;
	public float speed;
	public float rotation;

	public CSVCharInfo(string[] row)
	{
		id = CSVManager.ToInt(row[0]);
		ballSpriteName = row[1];
		size = CSVManager.ToInt(row[2]);
		speed = float.Parse(row[3]);
		rotation = float.Parse(row[4]);
	}
}
