using CalsaLio.Ads.API.Data;

namespace CalsaLio.Analytics.Extensions
{
    public static class AnalyticsExtensions
    {
        /// <summary>
        /// The placement's name as reported, e.g. "death".
        /// </summary>
        public static string ToAnalytics(this AdPlacement placement)
        {
            return placement.ToString().ToLowerInvariant();
        }
    }
}
