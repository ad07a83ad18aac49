namespace CalsaLio.Purchases.Configs
{
	using System.Collections.Generic;
	using System.Linq;
	using API;
	using CalsaLio.Config;
	using Implementation;
	using UnityEngine;

	[CreateAssetMenu(fileName = "ProductsConfig", menuName = "CalsaLio/Purchases/ProductsConfig")]
	public class ProductsConfig : AbstractConfig
	{
		public List<ProductInfo> products;

		/// <summary>
		/// Custom looks the product up by shop id (the store definition id), any other type by its
		/// id type. Null when nothing matches.
		/// </summary>
		public ProductInfo GetProductInfo(ProductIdType productIdType, string productId)
		{
			if (products == null)
				return null;

			return productIdType == ProductIdType.Custom
				? products.FirstOrDefault(p => p.ShopId == productId)
				: products.FirstOrDefault(p => p.idType == productIdType);
		}
	}
}
