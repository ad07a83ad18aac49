/*
 * Signal carrying the ProductInfo and the failure reason's name as text.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnPurchaseFailureSignal : HSignal<ProductInfo, string>
	{
	}
}
