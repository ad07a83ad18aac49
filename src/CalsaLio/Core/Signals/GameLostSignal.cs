using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// The player lost the round; a continue may still be offered.
    /// </summary>
    public class GameLostSignal : HSignal
    {
    }
}
