namespace CalsaLio.Ads.API.Data
{
    /// <summary>
    /// Where an ad is shown. Serialized as ints in configs, so keep the values stable.
    /// </summary>
    public enum AdPlacement
    {
        /// <summary>
        /// Reported for an ad unit no placement is configured for.
        /// </summary>
        Default = 0,
        Death = 1,
        Restart = 2,
        Currency = 3,
        Custom = 4,
        Banner = 5
    }

    public static class AdPlacementExtensions
    {
        /// <summary>
        /// Death and Restart are the interstitial placements.
        /// </summary>
        public static bool IsInterstitial(this AdPlacement placement)
        {
            return placement == AdPlacement.Death || placement == AdPlacement.Restart;
        }

        /// <summary>
        /// Currency and Custom pay the player a reward.
        /// </summary>
        public static bool IsRewarded(this AdPlacement placement)
        {
            return placement == AdPlacement.Currency || placement == AdPlacement.Custom;
        }
    }
}
