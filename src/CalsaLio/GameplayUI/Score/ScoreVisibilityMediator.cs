/*
 * Base mediator that maps each game-phase signal to one flag of a VisibilityData and shows or
 * hides the view to match. Start and restart use IsVisibleStart. Game start, continue and resume
 * use IsVisibleGameplay. Pause uses IsVisiblePause, the start of a continue uses
 * IsVisibleContinue, and loss and game end both use IsVisibleResult. Subclasses choose which
 * VisibilityData section applies through OnConfigChanged. The base calls it once on register and
 * again whenever the config raises OnChanged. Every listener added on register is removed on
 * remove.
 */
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Economy;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.GameplayUI.Score
{
    public abstract class ScoreVisibilityMediator<T> : HMediator<T> where T : ScoreView
    {
        [Inject] protected GameStartSignal gameStart { get; set; }
        [Inject] protected GameLostSignal gameLost { get; set; }
        [Inject] protected GameContinueSignal gameContinue { get; set; }
        [Inject] protected GameRestartSignal gameRestart { get; set; }
        [Inject] protected OnContinueStartSignal continueStartSignal { get; set; }
        [Inject] protected GamePauseSignal gamePause { get; set; }
        [Inject] protected GameResumeSignal gameResume { get; set; }
        [Inject] protected GameEndSignal gameEnd { get; set; }
        [Inject] protected IConfigService configService { get; set; }

        /// <summary>
        /// The lambda is kept in a field so the exact same delegate can be unsubscribed in
        /// OnRemove.
        /// </summary>
        private UnityAction<AbstractConfig> handler;
        private Config.GameplayUIVisibilityConfig uiVisibilityConfig;
        protected Config.VisibilityData visibilityData;

        public override void OnRegister()
        {
            gameStart.AddListener(OnGameStart);
            gameLost.AddListener(OnGameLost);
            gameContinue.AddListener(OnGameContinue);
            gameRestart.AddListener(OnGameRestart);
            continueStartSignal.AddListener(OnContinueStart);
            gamePause.AddListener(OnGamePause);
            gameResume.AddListener(OnGameResume);
            gameEnd.AddListener(OnGameEnd);

            uiVisibilityConfig = configService.GetConfig<Config.GameplayUIVisibilityConfig>();
            // The cast relies on OnChanged passing the same GameplayUIVisibilityConfig type that
            // was requested from the service.
            handler = config => OnConfigChanged((Config.GameplayUIVisibilityConfig) config);
            uiVisibilityConfig.OnChanged += handler;
            // This must run before the next line, because it is what fills visibilityData for the
            // first time.
            OnConfigChanged(uiVisibilityConfig);

            // Uses the start flag for the initial state.
            SetVisibilityForCondition(visibilityData.IsVisibleStart);
        }

        private void OnGameStart()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleGameplay);
        }

        private void OnGamePause()
        {
            SetVisibilityForCondition(visibilityData.IsVisiblePause);
        }

        private void OnGameLost()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleResult);
        }

        private void OnContinueStart()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleContinue);
        }

        private void OnGameContinue()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleGameplay);
        }

        private void OnGameRestart()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleStart);
        }

        private void OnGameResume()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleGameplay);
        }

        private void OnGameEnd()
        {
            SetVisibilityForCondition(visibilityData.IsVisibleResult);
        }

        private void SetVisibilityForCondition(bool condition)
        {
            if (condition)
            {
                view.Show();
            }
            else
            {
                view.Hide();
            }
        }

        /// <summary>
        /// Implementations must set visibilityData. A config change only replaces that data, and
        /// the view keeps its current state until the next signal arrives.
        /// </summary>
        protected abstract void OnConfigChanged(Config.GameplayUIVisibilityConfig config);

        public override void OnRemove()
        {
            gameStart.RemoveListener(OnGameStart);
            gameLost.RemoveListener(OnGameLost);
            gameContinue.RemoveListener(OnGameContinue);
            gameRestart.RemoveListener(OnGameRestart);
            continueStartSignal.RemoveListener(OnContinueStart);
            gamePause.RemoveListener(OnGamePause);
            gameResume.RemoveListener(OnGameResume);
            gameEnd.RemoveListener(OnGameEnd);

            // The null check lets OnRemove run even if OnRegister never fetched the config.
            if (uiVisibilityConfig != null)
            {
                uiVisibilityConfig.OnChanged -= handler;
            }
        }
    }
}
