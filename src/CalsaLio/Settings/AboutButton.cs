/*
 * Empty HButton subclass that marks the button opening the about window.
 */
namespace CalsaLio.Settings
{
	using Strange;

	public class AboutButton : HButton
	{
	}
}
