/*
 * Sets the current score to zero, which also dispatches the change signal.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class ResetCurrentScoreCommand : HCommand
	{
		[Inject]
		private IScoreModel score;


		public override void Execute()
		{
			score.CurrentScore = 0;
		}
	}
}
