/*
 * Empty HButton subclass that marks the rate window's thumbs-down button.
 */
namespace CalsaLio.Rate.API
{
	using Strange;

	public class DownVoteButton : HButton
	{
	}
}
