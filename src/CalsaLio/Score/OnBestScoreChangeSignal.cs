/*
 * Signal carrying the new best score after it has been stored.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class OnBestScoreChangeSignal : HSignal<int>
	{
	}
}
