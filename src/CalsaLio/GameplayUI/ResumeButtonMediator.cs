/*
 * Shows the resume button when the game is paused and hides it on resume or restart. It starts
 * hidden. A click dispatches resume, which also hides the button through this mediator's own
 * listener.
 */
using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    public class ResumeButtonMediator : HButtonMediator<ResumeButton>
    {
        [Inject] private GamePauseSignal gamePause { get; set; }
        [Inject] private GameResumeSignal gameResume { get; set; }
        [Inject] private GameRestartSignal gameRestart { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            
            gamePause.AddListener(Show);
            gameResume.AddListener(Hide);
            gameRestart.AddListener(Hide);

            view.Hide(false);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            
            gamePause.RemoveListener(Show);
            gameResume.RemoveListener(Hide);
            gameRestart.RemoveListener(Hide);
        }

        protected override void OnClick()
        {
            gameResume.Dispatch();
        }
    }
}
