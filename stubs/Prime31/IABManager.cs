// Stand-in for the store's billing service (not rebuilt): the currency comes from the setting
// stubs/store.csv, and every purchase answers unpaid. Only a test may set isPaidForTest.
using System;
using System.IO;

namespace Prime31
{
	public class IABManager
	{
		public enum CurrencyCode { KRW, USD }
		public delegate void PurchaseCallback(string productId, bool paid);

		private static IABManager m_inst;
		public static IABManager Inst { get { return m_inst ?? (m_inst = new IABManager()); } }

		public CurrencyCode currencyCode;
		internal bool isPaidForTest;

		IABManager()
		{
			string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "store.csv"));
			currencyCode = (CurrencyCode)Enum.Parse(typeof(CurrencyCode), text.Split(',')[1].Trim());
		}

		public void PurchaseProduct(string productId, PurchaseCallback callback)
		{
			Console.WriteLine("[IAB] purchase " + productId + ": " + (isPaidForTest ? "paid" : "unpaid"));
			callback(productId, isPaidForTest);
		}
	}
}
