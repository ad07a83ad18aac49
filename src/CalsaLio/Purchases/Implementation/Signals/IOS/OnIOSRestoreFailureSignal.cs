/*
 * Parameterless signal raised when an Apple restore request reports failure.
 */
namespace CalsaLio.Purchases.Implementation.Signals.IOS
{
	using Strange;

	public class OnIOSRestoreFailureSignal : HSignal
	{
	}
}
