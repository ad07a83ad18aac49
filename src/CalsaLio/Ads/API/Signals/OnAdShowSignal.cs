using CalsaLio.Ads.API.Data;
using CalsaLio.Strange;

namespace CalsaLio.Ads.API.Signals
{
    /// <summary>
    /// Sent when a provider accepted a fullscreen ad.
    /// </summary>
    public class OnAdShowSignal : HSignal<AdShowData>
    {
    }
}
