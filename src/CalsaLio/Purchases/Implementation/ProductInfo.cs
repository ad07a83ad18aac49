namespace CalsaLio.Purchases.Implementation
{
	using System;
	using API;
	using UnityEngine;

	/// <summary>
	/// One configured product: store id, price in cents, id type and product kind.
	/// </summary>
	[Serializable]
	public class ProductInfo
	{
		public ProductIdType idType;
		public ProductKind type;

		[SerializeField]
		private string shopId;

		[SerializeField]
		private int priceCents;

		public string ShopId
		{
			get { return shopId; }
		}

		public int PriceCents
		{
			get { return priceCents; }
		}
	}
}
