/*
 * Registers the application-wide services and models with the injection binder, grouped by
 * feature: config and save, economy, statistics, windows, development tools, profile with auth and
 * leaderboard, purchases, and game end. Interfaces are mapped to concrete classes, so replacing an
 * implementation means changing only its line here. Signals go through BindSignal so they can be
 * injected and dispatched as shared objects. The three signals that grant a product are also
 * mapped to ProceedProductCommand.
 */
using CalsaLio.API;
using CalsaLio.Auth;
using CalsaLio.Config;
using CalsaLio.Core.Models;
using CalsaLio.Development.API.Models;
using CalsaLio.Development.Implementation;
using CalsaLio.Economy;
using CalsaLio.Leaderboards;
using CalsaLio.Profile;
using CalsaLio.Purchases.API;
using CalsaLio.Purchases.Commands;
using CalsaLio.Purchases.Implementation;
using CalsaLio.Purchases.Implementation.Signals;
using CalsaLio.Purchases.Implementation.Signals.IOS;
using CalsaLio.Save;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Implementation;
using CalsaLio.Statistics.Implementation.Signals;
using CalsaLio.Strange;
using CalsaLio.Strange.Audio;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;

namespace CalsaLio.Core.ContextBinding
{
    /// <summary>
    /// Binds the application-wide models and their signals. All are cross-context singletons, so
    /// every context shares one state.
    /// </summary>
    public class BindCoreCommand : HBindCommand
    {
        public override void Execute()
        {
            injectionBinder.Bind<IConfigService>().To<ConfigService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ICustomSaveModel>().To<CustomSaveModel>().ToSingleton().CrossContext();

            // A signal bound as a singleton is one shared object. A listener added in one context
            // therefore hears a Dispatch made in any other, for example ProfileModel dispatching
            // NicknameChangedSignal.
            BindSignal<OnSoftCurrencySignal>();
            BindSignal<CustomizationItemActivatedSignal>();
            injectionBinder.Bind<IEconomyModel>().To<EconomyModel>().ToSingleton().CrossContext();

            BindSignal<TapSignal>();
            injectionBinder.Bind<ILifetimeStatistics>().To<LifetimeStatistics>().ToSingleton().CrossContext();
            injectionBinder.Bind<ISessionStatistics>().To<SessionStatistics>().ToSingleton().CrossContext();
            injectionBinder.Bind<IEconomyStatistics>().To<EconomyStatistics>().ToSingleton().CrossContext();

            injectionBinder.Bind<IWindowModel>().To<WindowModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<WindowFactory>().ToSingleton().CrossContext();
            // Each CloseWindowButton view gets both mediators attached, because the chain adds the
            // second mediator to the same view binding.
            mediationBinder.BindView<CloseWindowButton>()
                .ToMediator<CloseWindowButtonMediator>()
                .ToMediator<HButtonSoundMediator>();

            injectionBinder.Bind<IDevCustomActionsModel>().To<DevCustomActionsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IChromakeyModel>().To<ChromakeyModel>().ToSingleton().CrossContext();

            BindSignal<NicknameChangedSignal>();
            BindSignal<AvatarChangedSignal>();
            injectionBinder.Bind<IProfileModel>().To<ProfileModel>().ToSingleton().CrossContext();
            // Auth and leaderboard are bound to their local implementations. Code that depends
            // only on IAuthService and ILeaderboardModel needs no change if another implementation
            // is bound here.
            injectionBinder.Bind<IAuthService>().To<LocalAuthService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILeaderboardModel>().To<LocalLeaderboardModel>().ToSingleton().CrossContext();

            BindSignal<OnPurchaseInitSignal>();
            BindSignal<OnPurchaseSuccessSignal>();
            BindSignal<OnPurchaseFailureSignal>();
            BindSignal<OnPurchaseCancelSignal>();
            BindSignal<OnProductProceedSignal>();
            BindSignal<OnGPPurchaseRestoreSignal>();
            // OnIOSRestoreCompleteSignal and OnIOSRestoreFailureSignal, and the two restore-click
            // signals below, are the ones IOSRestoreAnalyticsModel injects and listens to. They
            // must stay bound for its injection to succeed.
            BindSignal<OnIOSRestoreCompleteSignal>();
            BindSignal<OnIOSRestoreFailureSignal>();
            BindSignal<OnRestoreClickSignal>();
            BindSignal<OnRestoreClickAfterRestoreSignal>();
            injectionBinder.Bind<IPurchasesModel>().To<PurchasesModel>().ToSingleton().CrossContext();
            // A bought or restored product is granted, whichever screen is open.
            commandBinder.Bind<OnPurchaseSuccessSignal>().To<ProceedProductCommand>();
            // Google Play and iOS restores reuse the command of a fresh purchase, so granting
            // happens in one place. The iOS completion signal also drives
            // IOSRestoreAnalyticsModel's completion event.
            commandBinder.Bind<OnGPPurchaseRestoreSignal>().To<ProceedProductCommand>();
            commandBinder.Bind<OnIOSRestoreCompleteSignal>().To<ProceedProductCommand>();

            injectionBinder.Bind<IGameEndModel>().To<GameEndModel>().ToSingleton().CrossContext();
        }

        /// <summary>
        /// Binds a signal type to itself as a shared cross-context instance, so callers inject the
        /// concrete signal type rather than an interface.
        /// </summary>
        private void BindSignal<T>()
        {
            injectionBinder.Bind<T>().ToSingleton().CrossContext();
        }
    }
}
