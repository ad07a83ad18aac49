/*
 * Sits in front of the fullscreen and banner models and applies a player-prefs flag for whether
 * ads are on. When a placement's ads are off, it reports the ad as ready and answers a show
 * request with an immediate Finished result, so callers proceed as if the ad played. Init must run
 * before any other call, because it supplies both models and the remove-ads config.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Config;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Models
{
    [UsedImplicitly]
    public class AdsEnabledModel : IAdsEnabledModel
    {
        [Inject] private IConfigService config;
        
        private IFullscreenAdsModel fullscreenAdsModel;
        private IBannerAdsModel bannerAdsModel;

        private RemoveAdsConfig removeAdsConfig;

        private const string KEY_BASE = "CalsaLio.Ads.";

        /// <summary>
        /// Stored under this key and true when nothing is stored yet, so ads start out enabled.
        /// </summary>
        private readonly BoolPP isAdsEnabled = new BoolPP($"{KEY_BASE}isInterstitalAdsEnabled", true);

        [Inject] public OnAdCompleteSignal OnAdComplete { get; private set; }

        public bool IsAdsEnabled
        {
            get => isAdsEnabled;
            private set => isAdsEnabled.Value = value;
        }

        /// <summary>
        /// A null config means rewarded ads are off. Otherwise they stay on unless removing ads
        /// also covers rewarded ads and ads are disabled; for example, IncludeRewardedAds false
        /// keeps rewarded ads on even after EnableAds(false).
        /// </summary>
        public bool IsRewardedAdsEnabled => removeAdsConfig != null && (!removeAdsConfig.IncludeRewardedAds || IsAdsEnabled);

        public void Init(IFullscreenAdsModel fullscreenAdsModel, IBannerAdsModel bannerAdsModel)
        {
            removeAdsConfig = config.GetConfig<RemoveAdsConfig>();
            this.bannerAdsModel = bannerAdsModel;
            this.fullscreenAdsModel = fullscreenAdsModel;
        }

        public void EnableAds(bool isEnabled)
        {
            if (!isEnabled)
            {
                // This must run before the flag flips, because DestroyBanner acts only while
                // IsAdsEnabled is still true.
                DestroyBanner();
            }

            IsAdsEnabled = isEnabled;
            Debug.Log($"[RemoveAdsModel] IsInterstitalAdsEnabled: {IsAdsEnabled}");
        }
        
        public bool TryShowAd(AdPlacement adPlacement)
        {
            // && binds tighter than ||, so this reads as interstitial-and-enabled or
            // rewarded-and-enabled; any other placement takes the fallback below.
            if (adPlacement.IsInterstitial() && IsAdsEnabled || adPlacement.IsRewarded() && IsRewardedAdsEnabled)
            {
                return fullscreenAdsModel.TryShowAd(adPlacement);
            }

            // Returning true together with a Finished result makes a disabled placement look like
            // a completed ad to the caller.
            OnAdComplete.Dispatch(new AdResultData(adPlacement, AdResult.Finished, GetProviderId()));
            return true;
        }

        public bool IsAdReady(AdPlacement placement)
        {
            if (placement.IsInterstitial() && !IsAdsEnabled)
            {
                return true;
            }
            if (placement.IsRewarded() && !IsRewardedAdsEnabled)
            {
                return true;
            }
            return fullscreenAdsModel.IsAdReady(placement);
        }

        public void SetConsent(bool consent)
        {
            fullscreenAdsModel.SetConsent(consent);
            bannerAdsModel.SetConsent(consent);
        }

        public void CreateBanner()
        {
            if (IsAdsEnabled)
            {
                bannerAdsModel.CreateBanner();
            }
        }

        public void DestroyBanner()
        {
            if (IsAdsEnabled)
            {
                bannerAdsModel.DestroyBanner();
            }
        }

        public string GetProviderId()
        {
            return fullscreenAdsModel.GetProviderId();
        }
    }
}
