/*
 * When an ad result arrives, copies the session's current death count into the interstitial or
 * rewarded slot that matches the placement's kind; for example, an interstitial result at 7 deaths
 * sets LastInterstitialAdDeathsCount to 7.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Statistics.API;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Implementation.Commands
{
    public class UpdateLastAdDeathCommand : HCommand
    {
        [Inject] private AdResultData adResult;

        [Inject] private ISessionStatistics sessionStatistics;

        public override void Execute()
        {
            if (adResult.placement.IsInterstitial())
            {
                sessionStatistics.AdsDeathStatistics.LastInterstitialAdDeathsCount = sessionStatistics.DeathsCount;
            }

            if (adResult.placement.IsRewarded())
            {
                sessionStatistics.AdsDeathStatistics.LastRewardedAdDeathsCount = sessionStatistics.DeathsCount;
            }
        }
    }
}
