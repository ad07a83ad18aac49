using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// The continue offer starts: the player may watch a rewarded ad to go on.
    /// </summary>
    public class OnContinueStartSignal : HSignal
    {
    }
}
