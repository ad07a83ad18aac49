using CalsaLio.Strange;
using UnityEngine.Events;

namespace CalsaLio.Ads.API.Signals
{
    /// <summary>
    /// Carries the callback that receives whether the custom ad was watched to the end.
    /// </summary>
    public class ShowCustomAdSignal : HSignal<UnityAction<bool>>
    {
    }
}
