/*
 * Stamps the time of an ad result into the rewarded or interstitial slot that matches its
 * placement. Time.unscaledTime counts seconds since startup regardless of Time.timeScale, so a
 * pause done through timeScale does not hold it back.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Statistics.API;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Commands
{
    public class UpdateLastAdTimeCommand : HCommand
    {
        [Inject] private AdResultData adResultData;

        [Inject] private ISessionStatistics sessionStatistics;

        public override void Execute()
        {
            var currentTime = Time.unscaledTime;
            if (adResultData.placement.IsRewarded())
            {
                sessionStatistics.AdsTimeStatistics.LastRewardedAdTime = currentTime;
            }

            if (adResultData.placement.IsInterstitial())
            {
                sessionStatistics.AdsTimeStatistics.LastInterstitialAdTime = currentTime;
            }
        }
    }
}
