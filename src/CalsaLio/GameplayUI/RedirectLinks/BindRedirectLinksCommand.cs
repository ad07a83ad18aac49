/*
 * Pairs RedirectLinksView with RedirectLinksMediator so the mediator attaches when that view
 * registers.
 */
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    public class BindRedirectLinksCommand : HBindCommand
    {
        public override void Execute()
        {
            mediationBinder.BindView<RedirectLinksView>().ToMediator<RedirectLinksMediator>();
        }
    }
}
