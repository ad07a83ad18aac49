using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Config;
using CalsaLio.Statistics.API;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Commands
{
    /// <summary>
    /// Shows the interstitial at AdPlacement once both the seconds and the deaths since the last ad
    /// reach the config thresholds. The first interstitial of a session has its own thresholds.
    /// </summary>
    public abstract class HInterstitialAdCommand : HCommand
    {
        [Inject] private IConfigService configService;
        [Inject] private IAdsEnabledModel adsEnabledModel;
        [Inject] private ISessionStatistics sessionStatistics;

        private InterstitialAdsConfig config;

        protected InterstitialAdsConfig Config => config ?? (config = configService.GetConfig<InterstitialAdsConfig>());

        protected abstract AdPlacement AdPlacement { get; }
        protected abstract bool AdEnabled { get; }

        public override void Execute()
        {
            if (Config == null || !AdEnabled) return;

            var parameters = sessionStatistics.InterstitialAdsCount == 0
                ? Config.FirstAdShowParameters
                : Config.NextAdsShowParameters;

            // With AllAdsResetCounter a rewarded ad restarts both counters as well.
            var times = sessionStatistics.AdsTimeStatistics;
            var deaths = sessionStatistics.AdsDeathStatistics;
            var lastAdTime = Config.AllAdsResetCounter
                ? Mathf.Max(times.LastInterstitialAdTime, times.LastRewardedAdTime)
                : times.LastInterstitialAdTime;
            var lastAdDeaths = Config.AllAdsResetCounter
                ? Mathf.Max(deaths.LastInterstitialAdDeathsCount, deaths.LastRewardedAdDeathsCount)
                : deaths.LastInterstitialAdDeathsCount;

            if (Time.unscaledTime - lastAdTime >= parameters.TimeBeforeAdShown &&
                sessionStatistics.DeathsCount - lastAdDeaths >= parameters.DeathsBeforeAdShown)
            {
                adsEnabledModel.TryShowAd(AdPlacement);
            }
        }
    }
}
