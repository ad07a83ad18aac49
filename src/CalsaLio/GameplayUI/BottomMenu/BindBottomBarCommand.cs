/*
 * Pairs each bottom-bar and settings view type with its mediator, so every instance of those views
 * gets its mediator from the mediation binder. The pause, resume, quit, restart, continue and
 * decline buttons are bound alongside the about button, the ads consent toggle and the restore
 * purchases button. A view type left out of this list gets no mediator.
 */
using CalsaLio.GameplayUI.Continue;
using CalsaLio.Purchases.Implementation.RestorePurchases;
using CalsaLio.Settings;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.BottomMenu
{
    /// <summary>
    /// Binds the bottom bar's buttons and the settings controls beside them.
    /// </summary>
    public class BindBottomBarCommand : HBindCommand
    {
        public override void Execute()
        {
            mediationBinder.BindView<PauseButton>().ToMediator<PauseButtonMediator>();
            mediationBinder.BindView<ResumeButton>().ToMediator<ResumeButtonMediator>();
            mediationBinder.BindView<QuitButton>().ToMediator<QuitButtonMediator>();
            mediationBinder.BindView<RestartButton>().ToMediator<RestartButtonMediator>();
            mediationBinder.BindView<ContinueButton>().ToMediator<ContinueButtonMediator>();
            mediationBinder.BindView<NoThanksButton>().ToMediator<NoThanksButtonMediator>();
            mediationBinder.BindView<AboutButton>().ToMediator<AboutButtonMediator>();
            mediationBinder.BindView<AdsConsentToggle>().ToMediator<AdsConsentToggleMediator>();
            mediationBinder.BindView<RestorePurchasesButton>().ToMediator<RestorePurchasesButtonMediator>();
        }
    }
}
