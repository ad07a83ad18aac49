using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// A new round is set up after the previous one ended.
    /// </summary>
    public class GameRestartSignal : HSignal
    {
    }
}
