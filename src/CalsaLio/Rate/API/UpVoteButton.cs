/*
 * Empty HButton subclass that marks the rate window's thumbs-up button.
 */
namespace CalsaLio.Rate.API
{
	using Strange;

	public class UpVoteButton : HButton
	{
	}
}
