using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    public class EditorFullscreenAdsService : IFullscreenAdsProviderService
    {
        public event UnityAction<AdResultData> OnAdComplete;
        
        private readonly OnAdShowSignal onAdShow;
        
        /// <summary>
        /// EditorAdMediator compares show events against this ID to decide whether to open the
        /// overlay.
        /// </summary>
        public const string EDITOR_PROVIDER_ID = "editor";
        
        public string ProviderID => EDITOR_PROVIDER_ID;
        
        public EditorFullscreenAdsService(OnAdShowSignal onAdShow)
        {
            this.onAdShow = onAdShow;
        }

        public void SetConsent(bool consent) { }

        public bool IsAdReady(AdPlacement placement)
        {
            return true;
        }

        public bool TryShowAd(AdPlacement placement)
        {
            return true;
        }
    }
}
