/*
 * When the current score beats the stored best, saves it and submits it to the leaderboard with
 * the profile's nickname and avatar.
 */
namespace CalsaLio.Score
{
	using Leaderboards;
	using Profile;
	using Strange;

	public class UpdateBestScoreCommand : HCommand
	{
		[Inject]
		private IScoreModel score;

		[Inject]
		private ILeaderboardModel leaderboard;

		[Inject]
		private IProfileModel profile;


		public override void Execute()
		{
			if (score.TryUpdateBestScore())
			{
				leaderboard.SetMyBestScore(score.BestScore, profile.Nickname, profile.Avatar);
			}
		}
	}
}
