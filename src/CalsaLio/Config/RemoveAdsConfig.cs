using UnityEngine;

namespace CalsaLio.Config
{
    /// <summary>
    /// Remove-ads settings: whether the purchase also turns rewarded ads off, and whether the
    /// remove-ads button is offered.
    /// </summary>
    [CreateAssetMenu(fileName = "RemoveAdsConfig.asset", menuName = "CalsaLio/Ads/RemoveAdsConfig")]
    public class RemoveAdsConfig : AbstractConfig
    {
        [SerializeField]
        private bool includeRewardedAds;

        [SerializeField]
        private bool isButtonEnabled = true;

        public bool IncludeRewardedAds => includeRewardedAds;

        public bool IsButtonEnabled => isButtonEnabled;
    }
}
