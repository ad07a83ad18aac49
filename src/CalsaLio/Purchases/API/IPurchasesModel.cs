namespace CalsaLio.Purchases.API
{
	/// <summary>
	/// Starts purchases, tells whether a product can be bought and restores purchases on iPhone.
	/// Init must run once after injection.
	/// </summary>
	public interface IPurchasesModel
	{
		void Init();

		void BuyProduct(ProductIdType productIdType, string productId = "");

		bool IsProductAvailable(ProductIdType productIdType, string productId = "");

		void RestorePurchases();
	}
}
