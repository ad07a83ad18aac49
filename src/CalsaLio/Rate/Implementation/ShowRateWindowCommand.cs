/*
 * Decides after each game end whether to ask for a rating. Nothing is shown once the player has
 * rated. The first prompt waits for a number of games; later prompts need both enough games since
 * the last prompt and a current score close enough to the best. Android opens RateWindow and
 * records the show. iPhone calls asyncLoader.TryShow(false) and records nothing, so the same check
 * repeats after every game.
 */
namespace CalsaLio.Rate.Implementation
{
	using AsyncLoader;
	using GameplayUI.Rater.Implementation;
	using Score;
	using Statistics.API;
	using Strange;
	using UnityEngine;
	using Utils.PlayerPrefs;
	using Windows.Factory;
	using Config;
	using GameplayUI.Rater.API;
	using Utils;
	using Config = GameplayUI.Rater.Implementation.RaterConfig.Window;

	public class ShowRateWindowCommand : HCommand
	{
		[Inject]
		private ILifetimeStatistics lifetimeStatistics;

		[Inject]
		private IConfigService configService;

		[Inject]
		private IScoreModel score;

		[Inject]
		private IRaterModel raterModel;

		[Inject]
		private WindowFactory windowFactory;

		[Inject]
		private IAsyncLoaderModel asyncLoader;

		/// <summary>
		/// Both values persist in player prefs, so the schedule survives restarts; they change only
		/// after the window was actually shown.
		/// </summary>
		private readonly BoolPP isFirstDisplay = new BoolPP("CalsaLio.Rate.isFirstDisplay", true);

		private readonly IntPP gamesCountAtLastDisplay = new IntPP("CalsaLio.Rate.gamesCountAtLastDisplay", 0);


		public override void Execute()
		{
			if (CanShow())
			{
				var isShown = TryShowWindow();

				if (isShown)
				{
					ScheduleNextShow();
				}
			}
		}

		private void ScheduleNextShow()
		{
			isFirstDisplay.Value = false;
			gamesCountAtLastDisplay.Value = lifetimeStatistics.GamesPlayed;
		}

		private bool CanShow()
		{
			if (raterModel.IsRated)
			{
				return false;
			}

			Config config = configService.GetConfig<RaterConfig>().WindowConfig;

			if (isFirstDisplay)
			{
				// Strictly greater: with GamesBeforeFirstShow at 3, the first prompt comes after the
				// fourth game.
				return lifetimeStatistics.GamesPlayed > config.GamesBeforeFirstShow;
			}

			return AchievedMinScore(config) && PlayedMinGames(config);
		}

		private bool PlayedMinGames(Config config)
		{
			// Strictly more than GamesBetweenNextShow games since the last prompt: with the last
			// prompt at 10 games and a gap of 5, game 16 is the first that qualifies.
			return lifetimeStatistics.GamesPlayed > gamesCountAtLastDisplay + config.GamesBetweenNextShow;
		}

		private bool AchievedMinScore(Config config)
		{
			// The current score must reach the best score scaled by MinScorePortionForNextShow;
			// with a best of 0, any score of 0 or more passes.
			return score.CurrentScore >= score.BestScore * config.MinScorePortionForNextShow;
		}

		private bool TryShowWindow()
		{
			if (ApplicationUtil.Platform == RuntimePlatform.Android)
			{
				windowFactory.CreateWindow<RateWindow>().Show();
				return true;
			}

			if (ApplicationUtil.Platform == RuntimePlatform.IPhonePlayer)
			{
				asyncLoader.TryShow(false);
			}

			return false;
		}
	}
}
