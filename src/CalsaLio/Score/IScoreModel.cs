namespace CalsaLio.Score
{
	/// <summary>
	/// The current score in memory and the persisted best score.
	/// </summary>
	public interface IScoreModel
	{
		OnCurrentScoreChangeSignal OnCurrentScoreChange { get; }

		OnBestScoreChangeSignal OnBestScoreChange { get; }

		int CurrentScore { get; set; }

		int BestScore { get; }

		/// <summary>
		/// Stores the current score as the best when it is strictly higher.
		/// </summary>
		bool TryUpdateBestScore();
	}
}
