/*
 * Signal carrying the ProductInfo of a purchase redelivered on Android.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnGPPurchaseRestoreSignal : HSignal<ProductInfo>
	{
	}
}
