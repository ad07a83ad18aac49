using CalsaLio.Ads.API.Signals;
using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Shown while the continue is offered. A click shows the custom rewarded ad, and a finished
    /// ad continues the game.
    /// </summary>
    public class ContinueButtonMediator : HButtonMediator<ContinueButton>
    {
        [Inject] private OnContinueStartSignal continueStart;
        [Inject] private GameContinueSignal gameContinue;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private GameRestartSignal gameRestart;
        [Inject] private ShowCustomAdSignal showCustomAd;

        public override void OnRegister()
        {
            base.OnRegister();

            continueStart.AddListener(Show);
            gameContinue.AddListener(Hide);
            gameEnd.AddListener(Hide);
            gameRestart.AddListener(Hide);

            // Starts hidden; it only matters during the continue offer.
            view.Hide(false);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            continueStart.RemoveListener(Show);
            gameContinue.RemoveListener(Hide);
            gameEnd.RemoveListener(Hide);
            gameRestart.RemoveListener(Hide);
        }

        protected override void OnClick()
        {
            // The same path as HApi.ShowCustomRewardAd.
            showCustomAd.Dispatch(OnAdComplete);
        }

        /// <summary>
        /// A skipped or failed ad leaves the offer open.
        /// </summary>
        private void OnAdComplete(bool isFinished)
        {
            if (isFinished)
            {
                gameContinue.Dispatch();
            }
        }
    }
}
