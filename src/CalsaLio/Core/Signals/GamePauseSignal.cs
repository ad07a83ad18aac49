using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// Play is paused, by the pause button or by focus loss during play.
    /// </summary>
    public class GamePauseSignal : HSignal
    {
    }
}
