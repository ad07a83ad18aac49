using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;
using JetBrains.Annotations;

namespace CalsaLio.Core.Models
{
    /// <summary>
    /// Decides what follows a loss: one continue per round while a rewarded ad is ready, otherwise
    /// the end of the game. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class GameEndModel : IGameEndModel
    {
        [Inject] private GameStartSignal gameStart;
        [Inject] private GameRestartSignal gameRestart;
        [Inject] private GameContinueSignal gameContinue;
        [Inject] private GameLostSignal gameLost;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private OnContinueStartSignal continueStart;
        [Inject] private IFullscreenAdsModel fullscreenAdsModel;

        private bool isContinued;

        public void Init()
        {
            gameStart.AddListener(ResetContinue);
            gameRestart.AddListener(ResetContinue);
            gameContinue.AddListener(SetContinued);
        }

        /// <summary>
        /// The loss is always reported first; a round that was already continued ends at once.
        /// </summary>
        public bool TryEndGame()
        {
            gameLost.Dispatch();

            if (!isContinued && fullscreenAdsModel.IsAdReady(AdPlacement.Custom))
            {
                continueStart.Dispatch();
                return false;
            }

            gameEnd.Dispatch();
            return true;
        }

        private void ResetContinue()
        {
            isContinued = false;
        }

        private void SetContinued()
        {
            isContinued = true;
        }
    }
}
