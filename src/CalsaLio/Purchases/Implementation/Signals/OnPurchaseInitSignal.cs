/*
 * Signal carrying the ProductInfo, raised just before a purchase starts.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnPurchaseInitSignal : HSignal<ProductInfo>
	{
	}
}
