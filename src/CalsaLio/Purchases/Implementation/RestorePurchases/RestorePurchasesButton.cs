/*
 * Empty HButton subclass that gives the restore-purchases button its own view type.
 */
namespace CalsaLio.Purchases.Implementation.RestorePurchases
{
	using Strange;

	public class RestorePurchasesButton : HButton
	{
	}
}
