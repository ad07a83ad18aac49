using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Core.Signals;
using CalsaLio.Statistics.API;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Statistics.Implementation
{
    /// <summary>
    /// Counters of the current run, kept in memory. Init must run once, at session start.
    /// </summary>
    [UsedImplicitly]
    public class SessionStatistics : ISessionStatistics
    {
        [Inject] private GameLostSignal gameLost;
        [Inject] private OnAdCompleteSignal adComplete;

        public int DeathsCount { get; private set; }
        public int InterstitialAdsCount { get; private set; }
        public AdsDeathStatistics AdsDeathStatistics { get; } = new AdsDeathStatistics();
        public AdsTimeStatistics AdsTimeStatistics { get; } = new AdsTimeStatistics();

        public void Init()
        {
            // Time since an ad counts from the session start until the first ad.
            AdsTimeStatistics.LastInterstitialAdTime = Time.unscaledTime;
            AdsTimeStatistics.LastRewardedAdTime = Time.unscaledTime;
            gameLost.AddListener(OnGameLost);
            adComplete.AddListener(OnAdComplete);
        }

        private void OnGameLost()
        {
            DeathsCount++;
        }

        private void OnAdComplete(AdResultData result)
        {
            if (result.placement.IsInterstitial())
            {
                InterstitialAdsCount++;
            }
        }
    }
}
