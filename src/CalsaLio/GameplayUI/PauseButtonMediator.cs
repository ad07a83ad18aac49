/*
 * Drives the pause button from game signals. It is shown on start, resume and continue and hidden
 * on pause and loss. Clicking dispatches pause, and losing application focus does too, but only
 * while the button is visible. Every listener added in OnRegister, including the static
 * PauseManager.OnFocus handler, is removed in OnRemove.
 */
using CalsaLio.Core.Signals;
using CalsaLio.Strange;
using CalsaLio.Utils;

namespace CalsaLio.GameplayUI
{
    public class PauseButtonMediator : HButtonMediator<PauseButton>
    {
        [Inject] private GameStartSignal gameStart { get; set; }
        [Inject] private GamePauseSignal gamePause { get; set; }
        [Inject] private GameResumeSignal gameResume { get; set; }
        [Inject] private GameContinueSignal gameContinue { get; set; }
        [Inject] private GameLostSignal gameLost { get; set; }
        public override void OnRegister()
        {
            base.OnRegister();

            gameStart.AddListener(Show);
            gamePause.AddListener(Hide);
            gameResume.AddListener(Show);
            gameContinue.AddListener(Show);
            gameLost.AddListener(Hide);
            PauseManager.OnFocus += OnApplicationFocus;

            // The button starts hidden until the first start, continue or resume signal.
            view.Hide(false);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // IsVisible limits focus-loss pausing to active play, so an already paused or lost
            // game does not dispatch pause again.
            if (view.IsVisible && !hasFocus)
            {
                gamePause.Dispatch();
            }
        }

        protected override void OnClick()
        {
            gamePause.Dispatch();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            gameStart.RemoveListener(Show);
            gamePause.RemoveListener(Hide);
            gameResume.RemoveListener(Show);
            gameContinue.RemoveListener(Show);
            gameLost.RemoveListener(Hide);
            // The static event would otherwise keep calling into this mediator after it is
            // removed.
            PauseManager.OnFocus -= OnApplicationFocus;
        }
    }
}
