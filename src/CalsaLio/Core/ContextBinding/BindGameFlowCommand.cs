/*
 * Makes the game-flow signals injectable as single shared instances across contexts, then maps
 * them to the commands that react to them. Pause, resume and continue go to the HApi commands. The
 * best score is updated both at game end and when UpdateBestScoreSignal is dispatched directly. A
 * restart resets the current score and reloads the gameplay scene.
 */
using CalsaLio.API.Commands;
using CalsaLio.Core.Commands;
using CalsaLio.Core.Signals;
using CalsaLio.Economy;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.GameplayUI.TopBar;
using CalsaLio.Score;
using CalsaLio.Strange;

namespace CalsaLio.Core.ContextBinding
{
    /// <summary>
    /// Binds the game-flow signals, shared by every context, and the commands that answer them.
    /// </summary>
    public class BindGameFlowCommand : HBindCommand
    {
        public override void Execute()
        {
            injectionBinder.Bind<GameStartSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameLostSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<OnContinueStartSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameContinueSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameEndSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameRestartSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GamePauseSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<GameResumeSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<UpdateBestScoreSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<ToggleTopBarVisibilitySignal>().ToSingleton().CrossContext();

            commandBinder.Bind<GamePauseSignal>().To<HApiPauseCommand>();
            commandBinder.Bind<GameResumeSignal>().To<HApiResumeCommand>();
            commandBinder.Bind<GameContinueSignal>().To<HApiContinueCommand>();
            // CustomizationItemActivatedSignal is bound as an instance in BindCoreCommand, not
            // here; only its command mapping lives in this file.
            commandBinder.Bind<CustomizationItemActivatedSignal>().To<HApiCustomizationActivatedCommand>();
            commandBinder.Bind<GameEndSignal>().To<UpdateBestScoreCommand>();
            commandBinder.Bind<UpdateBestScoreSignal>().To<UpdateBestScoreCommand>();
            // ResetCurrentScoreCommand is listed before ReloadGameplaySceneCommand, so the score
            // is cleared before the scene reload begins.
            commandBinder.Bind<GameRestartSignal>()
                .To<ResetCurrentScoreCommand>()
                .To<ReloadGameplaySceneCommand>();
        }
    }
}
