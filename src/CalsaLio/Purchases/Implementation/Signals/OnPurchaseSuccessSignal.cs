/*
 * Signal carrying the ProductInfo of a validated purchase started this session.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnPurchaseSuccessSignal : HSignal<ProductInfo>
	{
	}
}
