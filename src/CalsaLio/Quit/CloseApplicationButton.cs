namespace CalsaLio.Quit
{
	using Strange;

	// Since quit button is unique, we don't have to inherit base class with .API.
	public class CloseApplicationButton : HButton
	{
	}
}
