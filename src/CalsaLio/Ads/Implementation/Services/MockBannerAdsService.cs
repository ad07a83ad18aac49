/*
 * No-op banner provider. Its event accessors discard every subscription, so OnBannerShow and
 * OnBannerHide are never raised, and consent, create and destroy do nothing.
 */
using CalsaLio.Ads.API.Data;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    [UsedImplicitly]
    public class MockBannerAdsService : IBannerAdsProviderService
    {
        public event UnityAction<float> OnBannerShow { add { } remove { } }
        public event UnityAction OnBannerHide { add { } remove { } }

        private const string PROVIDER_ID = "mockBanner";
        public string ProviderID => PROVIDER_ID;

        public void SetConsent(bool consent)
        {
        }

        public void CreateBanner(AdPlacement placement)
        {
        }

        public void DestroyBanner(AdPlacement placement)
        {
        }
    }
}
