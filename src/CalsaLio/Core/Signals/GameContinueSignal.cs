using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// The lost round goes on after a continue (a watched rewarded ad).
    /// </summary>
    public class GameContinueSignal : HSignal
    {
    }
}
