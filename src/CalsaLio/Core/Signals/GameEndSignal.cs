using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// The round is over for good, with no continue.
    /// </summary>
    public class GameEndSignal : HSignal
    {
    }
}
