namespace CalsaLio.Ads.API.Data
{
    /// <summary>
    /// Which placement finished, with what result, from which provider.
    /// </summary>
    public class AdResultData
    {
        public readonly AdPlacement placement;
        public readonly AdResult result;
        public readonly string provider;

        public AdResultData(AdPlacement placement, AdResult result, string provider)
        {
            this.placement = placement;
            this.result = result;
            this.provider = provider;
        }
    }
}
