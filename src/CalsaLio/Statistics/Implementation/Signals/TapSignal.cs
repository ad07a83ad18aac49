using CalsaLio.Strange;

namespace CalsaLio.Statistics.Implementation.Signals
{
    /// <summary>
    /// Dispatched on each gameplay tap; counted by the lifetime statistics.
    /// </summary>
    public class TapSignal : HSignal
    {
    }
}
