/*
 * Config asset with the thresholds for showing interstitials, one set for the first ad and one for
 * every later ad, plus switches for counter reset and for the death and restart placements.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    [CreateAssetMenu(fileName = nameof(InterstitialAdsConfig), menuName = "CalsaLio/Ads/InterstitialAdsConfig")]
    public class InterstitialAdsConfig : AbstractConfig
    {
        [SerializeField] private InterstitialShowParameters firstAdShowParameters;
        [SerializeField] private InterstitialShowParameters nextAdsShowParameters;

        /// <summary>
        /// The field initializers make all three switches default to true on a newly created asset.
        /// </summary>
        [SerializeField] private bool allAdsResetCounter = true;
        [SerializeField] private bool isDeathAdEnabled = true;
        [SerializeField] private bool isRestartAdEnabled = true;

        public InterstitialShowParameters FirstAdShowParameters => firstAdShowParameters;
        public InterstitialShowParameters NextAdsShowParameters => nextAdsShowParameters;

        public bool AllAdsResetCounter => allAdsResetCounter;        
        public bool IsDeathAdEnabled => isDeathAdEnabled;
        public bool IsRestartAdEnabled => isRestartAdEnabled;
    }

    /// <summary>
    /// Read-only pair of thresholds, a time as a float and a death count as an int, set only
    /// through the Inspector.
    /// </summary>
    [System.Serializable]
    public struct InterstitialShowParameters
    {
        [SerializeField] private float timeBeforeAdShown;
        [SerializeField] private int deathsBeforeAdShown;

        public float TimeBeforeAdShown => timeBeforeAdShown;
        public int DeathsBeforeAdShown => deathsBeforeAdShown;
    }
}
