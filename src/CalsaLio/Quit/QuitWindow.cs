namespace CalsaLio.Quit
{
	using Windows;

	// Since quit window is unique, we don't have to inherit base class with .API.
	public class QuitWindow : Window
	{
	}
}
