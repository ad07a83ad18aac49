namespace CalsaLio.Ads.API.Models
{
    /// <summary>
    /// Whether ads run; a remove-ads purchase switches them off. Its fullscreen surface is the
    /// one the game calls, so disabled placements never reach the providers.
    /// </summary>
    public interface IAdsEnabledModel : IFullscreenAdsModel
    {
        bool IsAdsEnabled { get; }
        bool IsRewardedAdsEnabled { get; }
        void Init(IFullscreenAdsModel fullscreenAdsModel, IBannerAdsModel bannerAdsModel);
        void EnableAds(bool isEnabled);
        void CreateBanner();
        void DestroyBanner();
    }
}
