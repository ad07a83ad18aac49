/*
 * Logs the video_started event when an ad is shown, with the same categories and rewarded flag as
 * the completion event and a fixed value of 1.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Analytics.Extensions;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class AdShowAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private AdShowData showData;

        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Monetization.VIDEO_STARTED)
                .ST1(AnalyticsCategory.MONETIZATION)
                .ST2(showData.placement.ToAnalytics())
                .ST3(showData.provider)
                .Parameter(AnalyticsCategory.Monetization.Params.REWARDED, showData.placement.IsRewarded())
                .Value(1));
        }
    }
}
