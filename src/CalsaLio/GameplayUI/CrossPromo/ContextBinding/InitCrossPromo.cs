using CalsaLio.GameplayUI.CrossPromo.Implementation;

namespace CalsaLio.GameplayUI.CrossPromo.ContextBinding
{
    /// <summary>
    /// The first setup is the same as a config update: it chooses and prepares the first game.
    /// </summary>
    public class InitCrossPromo : CrossPromoConfigUpdatedCommand
    {
    }
}
