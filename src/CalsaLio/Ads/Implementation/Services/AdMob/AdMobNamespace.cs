namespace CalsaLio.Ads.Implementation.Services.AdMob
{
    /// <summary>
    /// No AdMob back end exists; this keeps the namespace MoPubFullScreenAdsService imports.
    /// </summary>
    internal static class AdMobNamespace
    {
    }
}
