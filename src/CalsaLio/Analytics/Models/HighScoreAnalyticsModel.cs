using CalsaLio.Score;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs every new best score as "hscore_" followed by the score. Init must run once after
    /// injection.
    /// </summary>
    [UsedImplicitly]
    public class HighScoreAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        [Inject]
        private OnBestScoreChangeSignal bestScoreChange;

        public void Init()
        {
            bestScoreChange.AddListener(OnBestScoreChange);
        }

        private void OnBestScoreChange(int score)
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.HSCORE_ + score)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score));
        }
    }
}
