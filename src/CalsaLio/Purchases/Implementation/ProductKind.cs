namespace CalsaLio.Purchases.Implementation
{
	using UnityEngine.Purchasing;

	/// <summary>
	/// The configured product kind; serialized as an int, so keep the values stable.
	/// </summary>
	public enum ProductKind
	{
		Consumable = 0,
		NonConsumable = 1,
		Subscription = 2,
	}

	public static class ProductKindExtensions
	{
		/// <summary>
		/// Maps the configured kind to Unity IAP's product type.
		/// </summary>
		public static ProductType GetPurchasingType(this ProductKind kind)
		{
			switch (kind)
			{
				case ProductKind.NonConsumable:
					return ProductType.NonConsumable;
				case ProductKind.Subscription:
					return ProductType.Subscription;
				default:
					return ProductType.Consumable;
			}
		}
	}
}
