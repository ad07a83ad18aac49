/*
 * Wraps one fullscreen provider service. Readiness, consent and show requests pass straight
 * through, and the model adds signals on top: a successful show dispatches OnAdShow with the
 * provider's ID, and each completion the provider reports is logged and re-dispatched as
 * OnAdComplete.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Strange;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Models
{
    [UsedImplicitly]
    public class FullscreenAdsModel : IFullscreenAdsModel
    {

        [Inject] public OnAdShowSignal OnAdShow { get; private set; }
        [Inject] public OnAdCompleteSignal OnAdComplete { get; private set; }

        private readonly IFullscreenAdsProviderService adsProviderService;

        public FullscreenAdsModel(IFullscreenAdsProviderService adsProviderService)
        {
            this.adsProviderService = adsProviderService;
            adsProviderService.OnAdComplete += AdCompleted;
        }

        private void AdCompleted(AdResultData adResultData)
        {
            Debug.LogFormat("[Ads] Ad complete: {0} from: {1}.", adResultData.placement, adResultData.provider);
            OnAdComplete.Dispatch(adResultData);
        }

        public void SetConsent(bool consent)
        {
            adsProviderService.SetConsent(consent);
        }

        public bool IsAdReady(AdPlacement placement)
        {
            return adsProviderService.IsAdReady(placement);
        }

        public bool TryShowAd(AdPlacement placement)
        {
            // OnAdShow goes out only when the provider accepts the request; the provider ID it
            // carries lets EditorAdMediator open its overlay only for the editor service.
            if (adsProviderService.TryShowAd(placement))
            {
                OnAdShow.Dispatch(new AdShowData(placement, adsProviderService.ProviderID));
                return true;
            }

            return false;
        }

        public string GetProviderId()
        {
            return adsProviderService.ProviderID;
        }
    }
}
