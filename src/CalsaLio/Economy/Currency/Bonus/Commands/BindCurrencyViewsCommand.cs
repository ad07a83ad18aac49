/*
 * Attaches SoftCurrencyMediator to every SoftCurrencyView the mediation binder handles.
 */
using CalsaLio.GameplayUI.Currency;
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus.Commands
{
    public class BindCurrencyViewsCommand : HBindCommand
    {
        public override void Execute()
        {
            mediationBinder.BindView<SoftCurrencyView>().ToMediator<SoftCurrencyMediator>();
        }
    }
}
