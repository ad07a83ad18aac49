using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// A button of the continue offer: shown when the offer starts, hidden once the game continues,
    /// ends or restarts.
    /// </summary>
    public abstract class ContinueOfferButtonMediator<T> : HButtonMediator<T> where T : HButton
    {
        [Inject] private OnContinueStartSignal continueStart { get; set; }
        [Inject] protected GameContinueSignal gameContinue { get; set; }
        [Inject] protected GameEndSignal gameEnd { get; set; }
        [Inject] private GameRestartSignal gameRestart { get; set; }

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
    }
}
