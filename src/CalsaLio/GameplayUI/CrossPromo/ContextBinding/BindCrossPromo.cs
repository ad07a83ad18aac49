using CalsaLio.GameplayUI.CrossPromo.API;
using CalsaLio.GameplayUI.CrossPromo.Implementation;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.CrossPromo.ContextBinding
{
    /// <summary>
    /// One model serves both the read side and the setup side.
    /// </summary>
    public class BindCrossPromo : HBindCommand
    {
        public override void Execute()
        {
            var crossPromoModel = new CrossPromoModel();
            injectionBinder.Bind<ICrossPromo>().ToValue(crossPromoModel);
            injectionBinder.Bind<ICrossPromoSetup>().ToValue(crossPromoModel);
        }
    }
}
