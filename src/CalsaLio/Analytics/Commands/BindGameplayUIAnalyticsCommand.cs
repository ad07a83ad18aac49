/*
 * Maps gameplay, ad, currency-bonus and profile signals to analytics commands, so each dispatch of
 * a signal also runs its command. Several of these signals are bound as shared instances
 * elsewhere: the game-flow ones in BindGameFlowCommand and the nickname and avatar ones in
 * BindCoreCommand. This command only adds the signal-to-command mappings.
 */
using CalsaLio.Ads.API.Signals;
using CalsaLio.Core.Signals;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Profile;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    /// <summary>
    /// Each gameplay analytics command runs on its signal.
    /// </summary>
    public class BindGameplayUIAnalyticsCommand : HBindCommand
    {
        public override void Execute()
        {
            // The signal type is the key, so dispatching GameStartSignal runs
            // GameStartAnalyticsCommand.
            commandBinder.Bind<GameStartSignal>().To<GameStartAnalyticsCommand>();
            commandBinder.Bind<GamePauseSignal>().To<GamePauseAnalyticsCommand>();
            commandBinder.Bind<GameResumeSignal>().To<GameResumeAnalyticsCommand>();
            commandBinder.Bind<GameEndSignal>().To<GameEndAnalyticsCommand>();
            commandBinder.Bind<OnAdShowSignal>().To<AdShowAnalyticsCommand>();
            commandBinder.Bind<OnAdCompleteSignal>().To<AdCompleteAnalyticsCommand>();
            commandBinder.Bind<CurrencyBonusCollectedSignal>().To<CurrencyBonusCollectedAnalyticsCommand>();
            commandBinder.Bind<NicknameChangedSignal>().To<NicknameChangedAnalyticsCommand>();
            commandBinder.Bind<AvatarChangedSignal>().To<AvatarChangedAnalyticsCommand>();
        }
    }
}
