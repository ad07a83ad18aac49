namespace CalsaLio.Ads.API.Data
{
    /// <summary>
    /// An ad the provider accepted to show.
    /// </summary>
    public class AdShowData
    {
        public readonly AdPlacement placement;
        public readonly string provider;

        public AdShowData(AdPlacement placement, string provider)
        {
            this.placement = placement;
            this.provider = provider;
        }
    }
}
