/*
 * Fullscreen provider that never has an ad: every placement reports not ready, every show request
 * fails, and subscriptions to OnAdComplete are discarded, so no completion is ever raised.
 */
using CalsaLio.Ads.API.Data;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    [UsedImplicitly]
    public class MockFullscreenAdsService : IFullscreenAdsProviderService
    {
        public event UnityAction<AdResultData> OnAdComplete { add { } remove { } }

        public const string PROVIDER_ID = "mockFullscreen";

        public string ProviderID => PROVIDER_ID;

        public void SetConsent(bool consent)
        {
        }

        public bool IsAdReady(AdPlacement placement)
        {
            return false;
        }

        public bool TryShowAd(AdPlacement placement)
        {
            return false;
        }
    }
}
