namespace CalsaLio.Ads.API.Data
{
    /// <summary>
    /// How a fullscreen ad ended.
    /// </summary>
    public enum AdResult
    {
        Finished,
        Skipped,
        Failed
    }
}
