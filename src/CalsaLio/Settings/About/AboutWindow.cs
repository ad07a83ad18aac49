/*
 * Empty Window subclass that gives the about screen its own type.
 */
namespace CalsaLio.Settings.About
{
	using Windows;

	public class AboutWindow : Window
	{
	}
}
