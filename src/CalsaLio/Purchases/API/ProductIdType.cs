namespace CalsaLio.Purchases.API
{
	/// <summary>
	/// How a product is looked up: Custom by its shop id, the others by this type.
	/// </summary>
	public enum ProductIdType
	{
		Custom = 0,
		RemoveAds = 1,
	}
}
