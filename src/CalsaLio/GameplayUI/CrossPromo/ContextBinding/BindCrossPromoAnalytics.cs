using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.CrossPromo.ContextBinding
{
    /// <summary>
    /// This code has no cross-promo button, so there is nothing to log and nothing to bind.
    /// </summary>
    public class BindCrossPromoAnalytics : HBindCommand
    {
        public override void Execute()
        {
        }
    }
}
