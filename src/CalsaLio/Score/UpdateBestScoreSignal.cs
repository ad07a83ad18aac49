/*
 * Parameterless signal type with no payload or members of its own.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class UpdateBestScoreSignal : HSignal
	{
	}
}
