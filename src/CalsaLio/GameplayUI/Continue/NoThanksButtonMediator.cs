using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Shown with the continue button; a click ends the game.
    /// </summary>
    public class NoThanksButtonMediator : HButtonMediator<NoThanksButton>
    {
        [Inject] private OnContinueStartSignal continueStart;
        [Inject] private GameContinueSignal gameContinue;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private GameRestartSignal gameRestart;

        public override void OnRegister()
        {
            base.OnRegister();

            continueStart.AddListener(Show);
            gameContinue.AddListener(Hide);
            gameEnd.AddListener(Hide);
            gameRestart.AddListener(Hide);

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
            // The listener above then hides this button.
            gameEnd.Dispatch();
        }
    }
}
