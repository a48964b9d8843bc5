/*
 * Items are built from the in-app table on enable and on Reload, reusing items already made. A
 * click asks the store for the product, and OnPurchased either shows a failure notice or adds the
 * coins, saves and logs the purchase.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin shop: one item per in-app product. A purchase goes to the store, and coins are added
/// only when the store answers paid.
/// </summary>
public class PageShop : PageListPage
{
	public ShopItem m_prefabShopItem;
	public GameObject m_parentShopItem;
	private List<ShopItem> m_shopItem = new List<ShopItem>();
	public List<ShopItem> shopItem { get { return m_shopItem; } }

	private static readonly Color[] BgColor = new Color[] { new Color(1f, 0.95f, 0.8f), new Color(0.9f, 0.95f, 1f) };
	private const int TextKey_PurchaseFailed = 15;

	void OnEnable()
	{
		InitShopItem();
	}

	public override void Reload()
	{
		base.Reload();
		InitShopItem();
	}

	void InitShopItem()
	{
		int index = 0;
		foreach (var pair in CSVManager.Inst.inAppPurchaseInfo)
		{
			if (index >= m_shopItem.Count)
			{
				GameObject go = NGUITools.AddChild(m_parentShopItem, m_prefabShopItem.gameObject);
				m_shopItem.Add(go.GetComponent<ShopItem>());
			}
			// Backgrounds alternate: items 0, 2, 4 get the first colour and 1, 3, 5 the second.
			m_shopItem[index].Init(index, pair.Value, this, BgColor[index % BgColor.Length]);
			index++;
		}
	}

	public void OnClickedPurchaseInApp(CSVInAppPurchaseInfo csv)
	{
		Prime31.IABManager.Inst.PurchaseProduct(csv.productId, (productId, paid) => OnPurchased(csv, paid));
	}

	void OnPurchased(CSVInAppPurchaseInfo csv, bool paid)
	{
		if (paid == false)
		{
			PopupManager.Inst.AddNoticeSimple(Notice.Type.Ok, TextKey_PurchaseFailed, null, false);
			return;
		}

		// Coins are saved locally first, then sent to the server.
		UserData.Inst.coin += csv.count;
		UserData.Inst.Save();
		UserData.Inst.SaveToServer(false);

		Prime31.IABManager.CurrencyCode currency = Prime31.IABManager.Inst.currencyCode;
		// The logged price is the dollar price text for USD and the won price for any other
		// currency.
		float price = (currency == Prime31.IABManager.CurrencyCode.USD) ? float.Parse(csv.priceDollar) : csv.priceWon;
		FacebookManager.Inst.AddEventLog("Purchased", csv.productId, currency.ToString(), ExLocalization.Instance.GetString(csv.nameKey.ToString()), price);
	}
}
