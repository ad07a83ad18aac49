/*
 * Signal carrying the current score each time it is set.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class OnCurrentScoreChangeSignal : HSignal<int>
	{
	}
}
