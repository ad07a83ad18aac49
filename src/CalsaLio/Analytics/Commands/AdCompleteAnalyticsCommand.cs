/*
 * Logs the video_finished event when an ad completes, valued by the reward it earned.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Analytics.Extensions;
using CalsaLio.Config;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class AdCompleteAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private AdResultData resultData;
        [Inject] private IConfigService config;

        public override void Execute()
        {
            // The value is 1, except for a Currency placement that Finished, which takes the
            // configured currency bonus. For example, Currency with Skipped gives 1, and Currency
            // with Finished and an amount of 25 gives 25.
            var reward = 1;
            if (resultData.placement == AdPlacement.Currency && resultData.result == AdResult.Finished)
            {
                reward = config.GetConfig<CurrencyBonusConfig>().amount;
            }

            analytics.LogEvent(Event(AnalyticsCategory.Monetization.VIDEO_FINISHED)
                .ST1(AnalyticsCategory.MONETIZATION)
                .ST2(resultData.placement.ToAnalytics())
                .ST3(resultData.provider)
                .Parameter(AnalyticsCategory.Monetization.Params.REWARDED, resultData.placement.IsRewarded())
                .Value(reward));
        }
    }
}
