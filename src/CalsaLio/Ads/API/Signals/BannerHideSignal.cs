using CalsaLio.Strange;

namespace CalsaLio.Ads.API.Signals
{
    /// <summary>
    /// Sent when the banner goes away.
    /// </summary>
    public class BannerHideSignal : HSignal
    {
    }
}
