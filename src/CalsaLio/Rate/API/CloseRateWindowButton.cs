/*
 * Empty HButton subclass that marks the rate window's close button.
 */
namespace CalsaLio.Rate.API
{
	using Strange;

	public class CloseRateWindowButton : HButton
	{
	}
}
