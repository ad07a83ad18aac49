/*
 * Signal carrying a ProductInfo; the remove-ads mediators hide their button when it carries a
 * RemoveAds entry.
 */
namespace CalsaLio.Purchases.Implementation.Signals
{
	using Strange;

	public class OnProductProceedSignal : HSignal<ProductInfo>
	{
		
	}
}
