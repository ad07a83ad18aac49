/*
 * Registers the analytics service, its event factory and eight analytics models with the injection
 * binder, each as one instance that every context shares. Only bindings are made here. The models'
 * Init methods, where a model has one, are not called by this command.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.Analytics.Services;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    /// <summary>
    /// Binds the analytics service, its event factory and the analytics models, shared by every
    /// context.
    /// </summary>
    public class BindAnalyticsCommand : HBindCommand
    {
        public override void Execute()
        {
            // Callers that ask for IAnalyticsService get MainAnalyticsService. The models below
            // inject both the service and AnalyticsEventFactory, so these two must stay bound for
            // as long as any model is.
            injectionBinder.Bind<IAnalyticsService>().To<MainAnalyticsService>().ToSingleton().CrossContext();
            injectionBinder.Bind<AnalyticsEventFactory>().ToSingleton().CrossContext();

            injectionBinder.Bind<CustomizationAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<HighScoreAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<LaunchAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<InputAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<PurchasesAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IOSRestoreAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ContinueAnalyticsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameStateAnalyticsModel>().ToSingleton().CrossContext();
        }
    }
}
