namespace CalsaLio.Statistics.API
{
    /// <summary>
    /// Counters of the current session, with the state at the last ad of each kind.
    /// </summary>
    public interface ISessionStatistics
    {
        int DeathsCount { get; }
        /// <summary>
        /// Interstitials completed this session.
        /// </summary>
        int InterstitialAdsCount { get; }
        AdsDeathStatistics AdsDeathStatistics { get; }
        AdsTimeStatistics AdsTimeStatistics { get; }
        void Init();
    }

    /// <summary>
    /// Session death counts at the last completed ad of each kind.
    /// </summary>
    public class AdsDeathStatistics
    {
        public int LastInterstitialAdDeathsCount { get; set; }
        public int LastRewardedAdDeathsCount { get; set; }
    }

    /// <summary>
    /// Unscaled times of the last completed ad of each kind; session start until then.
    /// </summary>
    public class AdsTimeStatistics
    {
        public float LastInterstitialAdTime { get; set; }
        public float LastRewardedAdTime { get; set; }
    }
}
