using CalsaLio.API;
using CalsaLio.Strange;

namespace CalsaLio.Economy
{
    /// <summary>
    /// Sent by whatever activates a customization item; HApi passes it on to the game.
    /// </summary>
    public class CustomizationItemActivatedSignal : HSignal<CustomizationID>
    {
    }
}
