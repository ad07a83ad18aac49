/*
 * Keeps the gameplay best-score label updated and writes the present best score on register. The
 * base class reads visibility from the config's BestScoreVisibilityData section.
 */
using CalsaLio.Score;

namespace CalsaLio.GameplayUI.Score
{
    public class GameplayBestScoreMediator : ScoreVisibilityMediator<GameplayBestScoreView>
    {
        [Inject] private IScoreModel score { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            score.OnBestScoreChange.AddListener(view.SetScore);
            view.SetScore(score.BestScore);
        }

        /// <summary>
        /// The base calls this before it first applies visibility and again on each config change.
        /// </summary>
        protected override void OnConfigChanged(Config.GameplayUIVisibilityConfig config)
        {
            visibilityData = config.BestScoreVisibilityData;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            score.OnBestScoreChange.RemoveListener(view.SetScore);
        }
    }
}
