/// <summary>
/// SkillInfo row: one level of one skill. id, skillType, level, levelMax, shopOrder, nameKey,
/// statKey, param0..3, price, challengeColor, spriteNameOn, spriteNameOff, openStageNum.
/// </summary>
public class CSVSkillInfo
{
	public int id;
	public int skillType;
	public int level;
	public int levelMax;
	public int shopOrder;
	public int nameKey;
	public int statKey;
	public CSVParam[] param;
	public int price;
	public int challengeColor;
	public string spriteNameOn;
	public string spriteNameOff;
	public int openStageNum;

	public CSVSkillInfo(string[] row)
	{
		id = CSVManager.ToInt(row[0]);
		skillType = CSVManager.ToInt(row[1]);
		level = CSVManager.ToInt(row[2]);
		levelMax = CSVManager.ToInt(row[3]);
		shopOrder = CSVManager.ToInt(row[4]);
		nameKey = CSVManager.ToInt(row[5]);
		statKey = CSVManager.ToInt(row[6]);
		param = CSVParam.Parse(row, 7, 4);
		price = CSVManager.ToInt(row[11]);
		challengeColor = CSVManager.ToInt(row[12]);
		spriteNameOn = row[13];
		spriteNameOff = row[14];
		openStageNum = CSVManager.ToInt(row[15]);
	}
}
