/*
 * Drives the editor ad overlay from the ad signals. It opens the view only for show events from
 * the editor provider and closes it on every completion, whatever the provider.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Implementation.EditorAds
{
    public class EditorAdMediator : HMediator<EditorAdView>
    {
        [Inject] private OnAdShowSignal onAdShowSignal;
        [Inject] private OnAdCompleteSignal onAdCompleteSignal;
        public override void OnRegister()
        {
            onAdShowSignal.AddListener(ShowAd);
            onAdCompleteSignal.AddListener(OnAdComplete);
            // The view starts hidden, so the overlay appears only after a matching show signal.
            view.Hide();
        }

        private void ShowAd(AdShowData data)
        {
            if (data.provider == EditorFullscreenAdsService.EDITOR_PROVIDER_ID)
            {
                view.Show(data.placement);
            }
        }

        private void OnAdComplete(AdResultData data)
        {
            view.Hide();
        }
        
        /// <summary>
        /// The listeners are removed here so later signals do not reach a removed view.
        /// </summary>
        public override void OnRemove()
        {
            onAdShowSignal.RemoveListener(ShowAd);
            onAdCompleteSignal.RemoveListener(OnAdComplete);
        }
    }
}
