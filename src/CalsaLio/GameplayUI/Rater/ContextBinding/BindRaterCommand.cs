/*
 * Binds IRaterModel to RaterModel with CrossContext so other contexts resolve the same binding,
 * and pairs RaterButton views with RaterButtonMediator.
 */
using CalsaLio.GameplayUI.Rater.API;
using CalsaLio.GameplayUI.Rater.Implementation;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Rater.ContextBinding
{
    public class BindRaterCommand : HBindCommand
    {
        public override void Execute()
        {
            injectionBinder.Bind<IRaterModel>().To<RaterModel>().CrossContext();
            mediationBinder.BindView<RaterButton>().ToMediator<RaterButtonMediator>();
        }
    }
}
