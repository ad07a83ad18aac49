/*
 * Logs game_finished under gameplay, with the score of the current game as its value.
 */
using CalsaLio.Score;

namespace CalsaLio.Analytics.Commands
{
    public class GameEndAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private IScoreModel score;

        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Gameplay.GAME_FINISHED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(score.CurrentScore));
        }
    }
}
