/*
 * Score label that shows an integer score as a whole number.
 */
namespace CalsaLio.GameplayUI.Score
{
    public class CurrentScoreView : ScoreView
    {
        public void SetScore(int score)
        {
            SetText(score.ToString("0"));
        }
    }
}
