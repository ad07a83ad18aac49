/*
 * Starts the MoPub SDK once per process and holds the state that every subclass shares: the init
 * flags and the config from the first constructor to run. A later constructor, while init is
 * pending or done, changes nothing, including consent.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    public abstract class MoPubServiceBase
    {
        protected static bool isInitialised;
        protected static AdsProviderConfig config;
        private static bool isInitializing;

        /// <summary>
        /// isInitializing blocks a second SDK start between the init call and the init event. The
        /// handler is subscribed before InitializeSdk is called.
        /// </summary>
        protected MoPubServiceBase([NotNull] AdsProviderConfig newConfig, bool consent)
        {
            if (!isInitialised && !isInitializing)
            {
                MoPubManager.OnSdkInitializedEvent += OnInitComplete;
                isInitializing = true;
                config = newConfig;
                MoPubAndroid.InitializeSdk(config.AppID);
                SetConsent(consent);
            }
        }

        public const string PROVIDER_ID = "mopub";
        public string ProviderID => PROVIDER_ID;

        /// <summary>
        /// Initialisation is marked complete whatever adUnitId the SDK reports.
        /// </summary>
        private void OnInitComplete(string adUnitId)
        {
            Debug.LogFormat("[MoPubServiceBase] MoPub init completed {0} - {1}",
                adUnitId, MoPub.SdkName);
            isInitialised = true;
            isInitializing = false;
        }

        /// <summary>
        /// Can also be called later to change consent; true grants it and false revokes it through
        /// the partner API.
        /// </summary>
        public void SetConsent(bool consent)
        {
            if (consent)
            {
                MoPubAndroid.PartnerApi.GrantConsent();
            }
            else
            {
                MoPubAndroid.PartnerApi.RevokeConsent();
            }
        }
    }
}
