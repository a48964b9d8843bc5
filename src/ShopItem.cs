/*
 * One entry in the in-app purchase shop: Init fills icon, count, name and both prices from its
 * row, LateUpdate shows the price matching the store's currency code, and a click hands the row
 * back to the owning PageShop.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	private CSVInAppPurchaseInfo m_csv;
	private PageShop m_parent;
	
	public UISprite m_goBg;
	public UISprite m_goIcon;
	public UILabel m_goCount;
	public UILabel m_goName;
	public GameObject m_goPriceWon;
	public UILabel m_goPriceWonPrice;
	public GameObject m_goPriceDollar;
	public UILabel m_goPriceDollarPrice;
	public BoxCollider m_goCollider;
	
	public CSVInAppPurchaseInfo csv
	{
		get { return m_csv; }
	}
	
	public BoxCollider goCollider
	{
		get { return m_goCollider; }
	}
	
	public void Init( int index, CSVInAppPurchaseInfo csv, PageShop parent, Color bgColor )
	{
		m_csv = csv;
		m_parent = parent;
		
		m_goBg.color = bgColor;
		m_goIcon.spriteName = csv.spriteName;
		m_goCount.SetParam( csv.count );
		
		m_goName.SetKey( csv.nameKey.ToString() );
		m_goName.SetParam( csv.count );
		
		m_goPriceWonPrice.SetParam( csv.priceWon );
		m_goPriceDollarPrice.SetParam( csv.priceDollar );
	}
	
	private void LateUpdate()
	{
		// Checked every frame, so the visible price follows the currency code once it is known;
		// codes other than KRW and USD hide both prices.
		Prime31.IABManager.CurrencyCode currencyCode = Prime31.IABManager.Inst.currencyCode;
		
		m_goPriceWon.gameObject.SetActive( currencyCode == Prime31.IABManager.CurrencyCode.KRW );
		m_goPriceDollar.gameObject.SetActive( currencyCode == Prime31.IABManager.CurrencyCode.USD );
	}
	
	public void OnClicked()
	{
		// Clicks before Init are ignored.
		if( null == m_csv )
		{
			return;
		}
		m_parent.OnClickedPurchaseInApp( m_csv );
	}
}
