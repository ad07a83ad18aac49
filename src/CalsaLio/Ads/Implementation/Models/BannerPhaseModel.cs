/*
 * Turns game-phase signals into banner create or destroy calls on IAdsEnabledModel. Init adds one
 * listener per phase signal, then applies the start phase at once, since no signal has fired yet.
 * Start, resume and continue all use the gameplay flag, while restart goes back to the start flag.
 * InitCoreCommand calls Init after adsEnabledModel.Init.
 */
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;
using JetBrains.Annotations;

namespace CalsaLio.Ads.Implementation.Models
{
    /// <summary>
    /// Shows the banner in the game phases that BannerAdConfig allows and removes it in the
    /// others. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class BannerPhaseModel
    {
        [Inject] private IConfigService configService;
        [Inject] private IAdsEnabledModel adsEnabledModel;
        [Inject] private GameStartSignal gameStart;
        [Inject] private GamePauseSignal gamePause;
        [Inject] private GameResumeSignal gameResume;
        [Inject] private OnContinueStartSignal continueStart;
        [Inject] private GameContinueSignal gameContinue;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private GameRestartSignal gameRestart;

        public void Init()
        {
            // Each listener reads Places() when it fires, so the current config decides each
            // phase.
            gameStart.AddListener(() => Apply(Places().gameplayPhase));
            gameResume.AddListener(() => Apply(Places().gameplayPhase));
            gameContinue.AddListener(() => Apply(Places().gameplayPhase));
            gamePause.AddListener(() => Apply(Places().pausePhase));
            continueStart.AddListener(() => Apply(Places().continueButtonPhase));
            gameEnd.AddListener(() => Apply(Places().resultPhase));
            gameRestart.AddListener(() => Apply(Places().startPhase));
            Apply(Places().startPhase);
        }

        /// <summary>
        /// A missing or disabled BannerAdConfig gives default instead of the configured places.
        /// </summary>
        private BannerAdConfig.BannerPlaces Places()
        {
            var config = configService.GetConfig<BannerAdConfig>();
            return config != null && config.Enabled ? config.Places : default;
        }

        /// <summary>
        /// Called on every phase signal, even when the flag matches the previous one.
        /// </summary>
        private void Apply(bool isShown)
        {
            if (isShown)
            {
                adsEnabledModel.CreateBanner();
            }
            else
            {
                adsEnabledModel.DestroyBanner();
            }
        }
    }
}
