using CalsaLio.Strange;

namespace CalsaLio.Profile
{
    /// <summary>
    /// Sent after the player's avatar changed.
    /// </summary>
    public class AvatarChangedSignal : HSignal
    {
    }
}
