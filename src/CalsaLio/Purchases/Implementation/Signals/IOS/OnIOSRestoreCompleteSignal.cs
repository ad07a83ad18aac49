/*
 * Signal carrying the ProductInfo of a purchase restored on iPhone.
 */
namespace CalsaLio.Purchases.Implementation.Signals.IOS
{
	using Strange;

	public class OnIOSRestoreCompleteSignal : HSignal<ProductInfo>
	{
	}
}
