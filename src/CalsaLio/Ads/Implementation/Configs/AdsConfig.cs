/*
 * Config asset that holds per-provider ad settings and an SDK key string, and can be created from
 * the CalsaLio/Ads menu.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    [CreateAssetMenu(fileName = "AdsConfig.asset", menuName = "CalsaLio/Ads/AdsConfig")]
    public class AdsConfig : AbstractConfig
    {
        [Header("MoPub Settings")]
        [SerializeField] private AdsProviderConfig moPubProduction;
        [SerializeField] private AdsProviderConfig moPubSandbox;
        [SerializeField] private AdsProviderConfig unity;

        [SerializeField] private string appLovinSDKKey;

        /// <summary>
        /// Returns the production provider entry; the sandbox entry is not selected here.
        /// </summary>
        public AdsProviderConfig MoPub => moPubProduction;

        public string AppLovinSdkKey => appLovinSDKKey;
    }
}
