/// <summary>
/// InAppPurchaseInfo row: id, store productId, coin count, nameKey, priceWon, priceDollar,
/// spriteName.
/// </summary>
public class CSVInAppPurchaseInfo
{
	public int id;
	public string productId;
	public int count;
	public int nameKey;
	public int priceWon;
	public string priceDollar;
	public string spriteName;

	public CSVInAppPurchaseInfo(string[] row)
	{
		id = CSVManager.ToInt(row[0]);
		productId = row[1];
		count = CSVManager.ToInt(row[2]);
		nameKey = CSVManager.ToInt(row[3]);
		priceWon = CSVManager.ToInt(row[4]);
		priceDollar = row[5];
		spriteName = row[6];
	}
}
