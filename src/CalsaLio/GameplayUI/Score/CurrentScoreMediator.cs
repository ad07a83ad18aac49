/*
 * Keeps the current-score label updated from the score model and writes the present value on
 * register. Visibility comes from the base class, using the ScoreVisibilityData section of the
 * config.
 */
using CalsaLio.Score;

namespace CalsaLio.GameplayUI.Score
{
    public class CurrentScoreMediator : ScoreVisibilityMediator<CurrentScoreView>
    {
        [Inject] private IScoreModel score { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            score.OnCurrentScoreChange.AddListener(view.SetScore);
            view.SetScore(score.CurrentScore);
        }

        /// <summary>
        /// The base calls this on register before it first applies visibility, and again on each
        /// config change.
        /// </summary>
        protected override void OnConfigChanged(Config.GameplayUIVisibilityConfig config)
        {
            visibilityData = config.ScoreVisibilityData;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            score.OnCurrentScoreChange.RemoveListener(view.SetScore);
        }
    }
}
