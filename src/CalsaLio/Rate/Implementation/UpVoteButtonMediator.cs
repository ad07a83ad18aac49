/*
 * A thumbs-up marks the game as rated, which ends prompts, and opens the rating page.
 */
namespace CalsaLio.Rate.Implementation
{
	using GameplayUI.Rater.API;
	using Strange;

	public class UpVoteButtonMediator : HButtonMediator<API.UpVoteButton>
	{
		[Inject]
		private IRaterModel raterModel;
		

		protected override void OnClick()
		{
			raterModel.IsRated = true;
			raterModel.OpenRatingPage();
		}
	}
}
