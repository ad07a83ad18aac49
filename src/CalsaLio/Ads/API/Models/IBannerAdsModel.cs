namespace CalsaLio.Ads.API.Models
{
    public interface IBannerAdsModel
    {
        void SetConsent(bool consent);
        void CreateBanner();
        void DestroyBanner();
    }
}
