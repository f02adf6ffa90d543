// Stands in for the app store's billing service (Unity IAP / Google Play / App Store): product prices
// and purchases. Every purchase answers unpaid; only a test may make it pay with TestSetPaid.
using System.Collections.Generic;

public static class AppStore
{
	class Product
	{
		public string PriceString;
		public decimal Price;
		public string Currency;
	}

	static readonly Dictionary<string, Product> s_Products = new Dictionary<string, Product>
	{
		{ "SpaceGemsPack1", new Product { PriceString = "$0.99", Price = 0.99m, Currency = "USD" } },
		{ "SpaceGemsPack2", new Product { PriceString = "$4.99", Price = 4.99m, Currency = "USD" } },
		{ "SpaceGemsPack3", new Product { PriceString = "$9.99", Price = 9.99m, Currency = "USD" } },
		{ "SpaceGemsPack4", new Product { PriceString = "$19.99", Price = 19.99m, Currency = "USD" } },
		{ "SpaceGemsPack5", new Product { PriceString = "$39.99", Price = 39.99m, Currency = "USD" } },
		{ "SpaceGemsPack6", new Product { PriceString = "$79.99", Price = 79.99m, Currency = "USD" } },
		{ "Campaign1", new Product { PriceString = "$2.99", Price = 2.99m, Currency = "USD" } },
	};

	static bool s_TestPaid = false;

	// For tests only: makes later purchases answer paid (true) or unpaid (false).
	public static void TestSetPaid(bool paid)
	{
		s_TestPaid = paid;
	}

	public static string GetPriceString(string product) { return s_Products[product].PriceString; }
	public static decimal GetPrice(string product) { return s_Products[product].Price; }
	public static string GetCurrency(string product) { return s_Products[product].Currency; }

	public static bool Purchase(string product)
	{
		UnityEngine.Debug.Log("App store: purchase of " + product + (s_TestPaid ? " paid" : " not paid"));
		return s_TestPaid;
	}
}
