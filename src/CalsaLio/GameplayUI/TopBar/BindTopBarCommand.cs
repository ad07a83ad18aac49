/*
 * Pairs TopBarView with TopBarMediator during the gameplay UI binding sequence.
 */
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.TopBar
{
    public class BindTopBarCommand : HBindCommand
    {
        public override void Execute()
        {
            mediationBinder.BindView<TopBarView>().ToMediator<TopBarMediator>();
        }
    }
}
