/*
 * Turns the banner provider's show and hide events into BannerShowSignal and BannerHideSignal, and
 * forwards consent and the create and destroy calls, always for the Banner placement.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Strange;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Models
{
    public class BannerAdsModel : IBannerAdsModel
    {
        [Inject] private BannerShowSignal bannerShowSignal;
        [Inject] private BannerHideSignal bannerHideSignal;

        private readonly IBannerAdsProviderService service;

        public BannerAdsModel(IBannerAdsProviderService adsProviderService)
        {
            service = adsProviderService;
            service.OnBannerShow += OnBannerShow;
            service.OnBannerHide += OnBannerHide;
        }

        private void OnBannerHide()
        {
            bannerHideSignal.Dispatch();
        }

        private void OnBannerShow(float height)
        {
            bannerShowSignal.Dispatch(height);
        }

        public void SetConsent(bool consent)
        {
            service.SetConsent(consent);
        }

        public void CreateBanner()
        {
            service.CreateBanner(AdPlacement.Banner);
        }

        public void DestroyBanner()
        {
            service.DestroyBanner(AdPlacement.Banner);
            // Hide is signalled here as well, so listeners such as the position mediator reset
            // even when the provider raises no hide event on destroy.
            bannerHideSignal.Dispatch();
        }
    }
}
