using CalsaLio.Strange;

namespace CalsaLio.Ads.API.Signals
{
    /// <summary>
    /// Carries the banner height, scaled and with the safe-area inset.
    /// </summary>
    public class BannerShowSignal : HSignal<float>
    {
    }
}
