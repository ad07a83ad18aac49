using CalsaLio.Ads.API.Data;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    /// <summary>
    /// An ad-network back end for fullscreen ads. TryShowAd says whether the provider accepted the
    /// request; OnAdComplete is raised when an ad ends.
    /// </summary>
    public interface IFullscreenAdsProviderService
    {
        event UnityAction<AdResultData> OnAdComplete;
        string ProviderID { get; }
        void SetConsent(bool consent);
        bool IsAdReady(AdPlacement placement);
        bool TryShowAd(AdPlacement placement);
    }
}
