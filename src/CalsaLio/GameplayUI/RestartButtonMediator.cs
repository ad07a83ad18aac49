using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    /// <summary>
    /// Shows on game end and hides on restart or start.
    /// </summary>
    public class RestartButtonMediator : HButtonMediator<RestartButton>
    {
        [Inject] private GameEndSignal gameEnd { get; set; }
        [Inject] private GameRestartSignal gameRestart { get; set; }
        [Inject] private GameStartSignal gameStart { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            gameEnd.AddListener(Show);
            gameRestart.AddListener(Hide);
            gameStart.AddListener(Hide);

            // Starts hidden without animation; it only matters on the result screen.
            view.Hide(false);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            gameEnd.RemoveListener(Show);
            gameRestart.RemoveListener(Hide);
            gameStart.RemoveListener(Hide);
        }

        protected override void OnClick()
        {
            // The listener above then hides this button.
            gameRestart.Dispatch();
        }
    }
}
