/*
 * Logs game_started under gameplay with a fixed value of 1.
 */
namespace CalsaLio.Analytics.Commands
{
    public class GameStartAnalyticsCommand : AnalyticsCommand
    {
        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Gameplay.GAME_STARTED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .Value(1));
        }
    }
}
