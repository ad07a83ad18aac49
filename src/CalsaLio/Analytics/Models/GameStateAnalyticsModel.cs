using CalsaLio.Core.Signals;
using CalsaLio.Score;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs a game left by a restart before it ended. Start, pause, resume and end have their own
    /// commands. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class GameStateAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        [Inject]
        private IScoreModel score;

        [Inject]
        private GameStartSignal gameStart;

        [Inject]
        private GameEndSignal gameEnd;

        [Inject]
        private GameRestartSignal gameRestart;

        private bool isGameRunning;

        public void Init()
        {
            gameStart.AddListener(OnGameStart);
            gameEnd.AddListener(OnGameEnd);
            gameRestart.AddListener(OnGameRestart);
        }

        private void OnGameStart()
        {
            isGameRunning = true;
        }

        private void OnGameEnd()
        {
            isGameRunning = false;
        }

        /// <summary>
        /// The value is the score at which the game was left.
        /// </summary>
        private void OnGameRestart()
        {
            if (!isGameRunning) return;

            isGameRunning = false;
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.GAME_EXITED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
