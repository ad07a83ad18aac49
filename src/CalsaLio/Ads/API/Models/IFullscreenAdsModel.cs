using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;

namespace CalsaLio.Ads.API.Models
{
    /// <summary>
    /// Game-facing fullscreen ads, the custom reward ad included.
    /// </summary>
    public interface IFullscreenAdsModel
    {
        OnAdCompleteSignal OnAdComplete { get; }
        bool IsAdReady(AdPlacement placement);
        bool TryShowAd(AdPlacement placement);
        void SetConsent(bool consent);
        string GetProviderId();
    }
}
