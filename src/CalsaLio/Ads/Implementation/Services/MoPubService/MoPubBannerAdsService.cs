/*
 * Banner provider built on the MoPub Android plugin. Construction hooks the SDK's load, fail,
 * click, expand and collapse events once the SDK is initialized, either at once or on its init
 * event, and loads the banner plugin when the config lists a Banner placement. A loaded banner's
 * height is converted into a screen offset and raised as OnBannerShow, while a failed load raises
 * OnBannerHide.
 */
using DeviseDisplay;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    public class MoPubBannerAdsService : MoPubServiceBase, IBannerAdsProviderService
    {
        public event UnityAction<float> OnBannerShow;
        public event UnityAction OnBannerHide;

        private bool isPluginInitialized;

        public MoPubBannerAdsService(AdsProviderConfig config, bool consent) : base(config, consent)
        {
            // isInitialised comes from the base class. If the SDK is already up, the handlers are
            // attached directly, with an empty ad unit argument that OnInitComplete ignores.
            if (isInitialised)
            {
                OnInitComplete(string.Empty);
            }
            else
            {
                MoPubManager.OnSdkInitializedEvent += OnInitComplete;
            }
            TryLoadBannerPlugins();
        }
        
        private void TryLoadBannerPlugins()
        {
            var bannerAdPlacement = config.GetAdPlacementData(AdPlacement.Banner);
            // Without a configured Banner placement the flag stays false, and CreateBanner and
            // DestroyBanner return without doing anything.
            if (bannerAdPlacement != null)
            {
                MoPubAndroid.LoadBannerPluginsForAdUnits(new []{ bannerAdPlacement.ID });
                isPluginInitialized = true;
            }
        }

        private void OnInitComplete(string adUnitId)
        {
            MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
            MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
            MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
            MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
            MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IBannerAdsProviderService; the
        /// ad unit ID comes from the config entry for the given placement.
        /// </summary>
        void IBannerAdsProviderService.CreateBanner(AdPlacement placement)
        {
            if (!isPluginInitialized) return;
            
            string adUnitId = config.GetAdPlacementData(placement).ID;

            MoPubAndroid.CreateBanner(adUnitId, MoPubBase.AdPosition.BottomCenter);
        }

        void IBannerAdsProviderService.DestroyBanner(AdPlacement placement)
        {
            if (!isPluginInitialized) return;

            string adUnitId = config.GetAdPlacementData(placement).ID;
            MoPubAndroid.DestroyBanner(adUnitId);
        }

        private void OnAdLoadedEvent(string adUnitId, float height)
        {
            float scaleFactor = DeviceDisplay.ScaleFactor;
            // Adds the safe area's bottom inset to the scaled banner height; for example, a height
            // of 50, a scale factor of 3 and an inset of 60 give 210.
            float scaledHeight = Screen.safeArea.y + height * scaleFactor;
            OnBannerShow.Dispatch(scaledHeight);
            Debug.LogFormat("OnAdLoadedEvent: {0}, {1}", adUnitId, height);
        }

        private void OnAdCollapsedEvent(string adUnitId)
        {
            Debug.LogFormat("OnAdCollapsedEvent: {0}", adUnitId);
        }

        private void OnAdExpandedEvent(string adUnitId)
        {
            Debug.LogFormat("OnAdExpandedEvent: {0}", adUnitId);
        }

        private void OnAdClickedEvent(string adUnitId)
        {
            Debug.LogFormat("OnAdClickedEvent: {0}", adUnitId);
        }
        
        private void OnAdFailedEvent(string adUnitId, string errorMsg)
        {
            // Hiding on failure lets listeners such as the position mediator undo any shift made
            // for an earlier banner.
            OnBannerHide.Dispatch();
            Debug.LogFormat("OnAdFailedEvent: {0}, {1}", adUnitId, errorMsg);
        }
    }
}
