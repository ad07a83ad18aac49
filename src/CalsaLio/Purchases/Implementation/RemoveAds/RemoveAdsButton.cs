/*
 * Empty HButton subclass that gives the remove-ads button its own view type.
 */
namespace CalsaLio.Purchases.Implementation.RemoveAds
{
	using Strange;

	public class RemoveAdsButton : HButton
	{
	}
}
