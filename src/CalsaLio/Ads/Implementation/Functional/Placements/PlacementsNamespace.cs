namespace CalsaLio.Ads.Implementation.Functional.Placements
{
    /// <summary>
    /// Empty; keeps the namespace MoPubFullScreenAdsService imports.
    /// </summary>
    internal static class PlacementsNamespace
    {
    }
}
