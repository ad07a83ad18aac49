/*
 * Listens for the toggle signal and flips the top bar's active state on every dispatch. The
 * listener is added on register and removed on remove. The mediator keeps no state of its own, so
 * two dispatches return the bar to where it started.
 */
using CalsaLio.Strange;
using strange.extensions.mediation.impl;

namespace CalsaLio.GameplayUI.TopBar
{
    public class TopBarMediator : HMediator<TopBarView>
    {
        #region Dependencies

        [Inject] private ToggleTopBarVisibilitySignal toggleTopBarVisibilitySignal { get; set; }

        #endregion

        public override void OnRegister()
        {
            base.OnRegister();

            toggleTopBarVisibilitySignal.AddListener(ToggleViewVisibility);
        }

        private void ToggleViewVisibility()
        {
            view.ToggleActive();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            toggleTopBarVisibilitySignal.RemoveListener(ToggleViewVisibility);
        }
    }
}
