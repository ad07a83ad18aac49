/*
 * A thumbs-down marks the game as rated, which stops further rate prompts, and opens the feedback
 * window instead.
 */
namespace CalsaLio.Rate.Implementation
{
	using Feedback.API;
	using GameplayUI.Rater.API;
	using Strange;
	using Windows.Factory;

	public class DownVoteButtonMediator : HButtonMediator<API.DownVoteButton>
	{
		[Inject]
		private WindowFactory windowFactory;

		[Inject]
		private IRaterModel raterModel;


		protected override void OnClick()
		{
			raterModel.IsRated = true;

			windowFactory.CreateWindow<FeedbackWindow>().Show();
		}
	}
}
