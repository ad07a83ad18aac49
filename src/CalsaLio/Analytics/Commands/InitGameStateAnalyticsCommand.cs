/*
 * Calls Init on the injected game state analytics model.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class InitGameStateAnalyticsCommand : HCommand
    {
        [Inject] private GameStateAnalyticsModel gameStateAnalytics;

        public override void Execute()
        {
            gameStateAnalytics.Init();
        }
    }
}
