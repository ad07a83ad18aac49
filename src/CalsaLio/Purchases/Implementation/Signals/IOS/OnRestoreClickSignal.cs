/*
 * Parameterless signal for a restore click before any restore has completed.
 */
namespace CalsaLio.Purchases.Implementation.Signals.IOS
{
	using Strange;

	public class OnRestoreClickSignal : HSignal
	{
	}
}
