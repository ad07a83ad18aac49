using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// Play resumes after a pause.
    /// </summary>
    public class GameResumeSignal : HSignal
    {
    }
}
