/*
 * Signal carrying the ProductInfo of a purchase the user cancelled.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnPurchaseCancelSignal : HSignal<ProductInfo>
	{
	}
}
