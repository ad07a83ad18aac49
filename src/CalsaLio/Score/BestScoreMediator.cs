/*
 * Keeps a BestScoreView in sync: it shows the stored best score at registration and re-renders
 * whenever the best score changes.
 */
namespace CalsaLio.Score
{
	using Strange;

	public class BestScoreMediator : HMediator<BestScoreView>
	{
		[Inject]
		private IScoreModel score;


		public override void OnRegister()
		{
			score.OnBestScoreChange.AddListener(view.SetScore);

			view.SetScore(score.BestScore);
		}


		public override void OnRemove()
		{
			score.OnBestScoreChange.RemoveListener(view.SetScore);
		}
	}
}
