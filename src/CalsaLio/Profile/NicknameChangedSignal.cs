using CalsaLio.Strange;

namespace CalsaLio.Profile
{
    /// <summary>
    /// Sent after the player's nickname changed.
    /// </summary>
    public class NicknameChangedSignal : HSignal
    {
    }
}
