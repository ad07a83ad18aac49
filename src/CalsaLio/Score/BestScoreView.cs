/*
 * Formats the best score with a pattern set in the inspector; by default, 42 shows as "Best 42".
 */
namespace CalsaLio.Score
{
	using System;
	using GameplayUI.Score;
	using UnityEngine;

	public class BestScoreView : ScoreView
	{
		[SerializeField]
		private String bestScorePattern = "Best {0:0}";


		public void SetScore(int score)
		{
			String text = String.Format(bestScorePattern, score);
			SetText(text);
		}
	}
}
