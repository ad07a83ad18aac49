/*
 * Logs a collected reward under gameplay result, with the injected amount as its value. It builds
 * the event from the factory directly instead of through the AnalyticsCommand base.
 */
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class CurrencyBonusCollectedAnalyticsCommand : HCommand
    {
        [Inject] private int amount;
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        public override void Execute()
        {
            analytics.LogEvent(
                factory.CreateEvent(AnalyticsCategory.Gameplay.Result.REWARD_COLLECTED)
                    .ST1(AnalyticsCategory.GAMEPLAY)
                    .ST2(AnalyticsCategory.Gameplay.RESULT)
                    .Value(amount));
        }
    }
}
