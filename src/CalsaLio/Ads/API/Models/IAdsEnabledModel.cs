using CalsaLio.Ads.API.Data;

namespace CalsaLio.Ads.API.Models
{
    /// <summary>
    /// Whether ads run; a remove-ads purchase switches them off.
    /// </summary>
    public interface IAdsEnabledModel
    {
        bool IsAdsEnabled { get; }
        bool IsRewardedAdsEnabled { get; }
        void Init(IFullscreenAdsModel fullscreenAdsModel, IBannerAdsModel bannerAdsModel);
        void EnableAds(bool isEnabled);
        bool TryShowAd(AdPlacement adPlacement);
        void CreateBanner();
        void DestroyBanner();
    }
}
