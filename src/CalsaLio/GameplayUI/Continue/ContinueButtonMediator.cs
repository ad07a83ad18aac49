using CalsaLio.Ads.API.Signals;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Shown while the continue is offered. A click shows the custom rewarded ad, and a finished
    /// ad continues the game.
    /// </summary>
    public class ContinueButtonMediator : ContinueOfferButtonMediator<ContinueButton>
    {
        [Inject] private ShowCustomAdSignal showCustomAd { get; set; }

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
