using CalsaLio.Strange;

namespace CalsaLio.Core.Signals
{
    /// <summary>
    /// A round starts (HApi.StartGame).
    /// </summary>
    public class GameStartSignal : HSignal
    {
    }
}
