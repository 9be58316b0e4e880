/// <summary>
/// Keeps premium status in saved data. A completed deal purchase sets the flag and tells every
/// Neuron; if the store never calls back, nothing is saved. The prices are fixed strings.
/// </summary>
public static class Premium {

	private const string SAVE_KEY = "premium";
	private const string DEAL_PRODUCT_ID = "premium_deal";

	public static bool IsPremium() {
		return Data.LoadBool(SAVE_KEY, false);
	}
	public static void BuyDeal() {
		Store.Buy(DEAL_PRODUCT_ID, OnPurchased);
	}
	private static void OnPurchased(string productID) {
		Data.SaveBool(SAVE_KEY, true);
		Neuron.Purchased(productID);
	}
	public static string GetPrice() {
		return "$3.99";
	}
	public static string GetPriceDeal() {
		return "$1.99";
	}
}
