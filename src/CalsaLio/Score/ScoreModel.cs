/*
 * Keeps the current score in memory and the best score in player prefs; both setters dispatch
 * their change signal even when the value is unchanged. TryUpdateBestScore only raises the best: a
 * current score of 120 over a best of 100 stores 120 and returns true, while equal scores return
 * false.
 */
namespace CalsaLio.Score
{
	using JetBrains.Annotations;
	using Strange;
	using Utils.PlayerPrefs;

	[UsedImplicitly]
	public class ScoreModel : IScoreModel
	{
		private const string BEST_SCORE_KEY = "CalsaLio.Game.BestScore";

		private int currentScore;


		[Inject]
		public OnCurrentScoreChangeSignal OnCurrentScoreChange { get; private set; }

		[Inject]
		public OnBestScoreChangeSignal OnBestScoreChange { get; private set; }

		public int CurrentScore
		{
			get { return currentScore; }
			set
			{
				currentScore = value;
				OnCurrentScoreChange.Dispatch(value);
			}
		}

		public int BestScore
		{
			get { return HPlayerPrefs.GetInt(BEST_SCORE_KEY, 0); }
			private set
			{
				HPlayerPrefs.SetInt(BEST_SCORE_KEY, value);
				OnBestScoreChange.Dispatch(value);
			}
		}


		public bool TryUpdateBestScore()
		{
			if (CurrentScore > BestScore)
			{
				BestScore = CurrentScore;
				return true;
			}

			return false;
		}
	}
}
