using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.Score;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs the continue offer and a continued game. The offer's buttons have no signals, so their
    /// clicks are not logged. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class ContinueAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        [Inject]
        private IScoreModel score;

        [Inject]
        private OnContinueStartSignal continueStart;

        [Inject]
        private GameContinueSignal gameContinue;

        public void Init()
        {
            continueStart.AddListener(OnContinueStart);
            gameContinue.AddListener(OnGameContinue);
        }

        /// <summary>
        /// The offer shows both its buttons at once.
        /// </summary>
        private void OnContinueStart()
        {
            LogShown(AnalyticsCategory.Gameplay.Continue.CONTINUE_BUTTON_SHOWN);
            LogShown(AnalyticsCategory.Gameplay.Continue.NO_THANKS_BUTTON_SHOWN);
        }

        private void LogShown(string eventName)
        {
            analytics.LogEvent(factory.CreateEvent(eventName)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .ST2(AnalyticsCategory.Gameplay.CONTINUE));
        }

        /// <summary>
        /// The value is the score the game continues from.
        /// </summary>
        private void OnGameContinue()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.GAME_CONTINUED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
