/*
 * Controls the quit button: it is visible at first, hides and reappears on game signals, and opens
 * a quit window when clicked. OnRemove drops the same four listeners that OnRegister adds.
 */
using CalsaLio.Core.Signals;
using CalsaLio.Quit;
using CalsaLio.Strange;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;

namespace CalsaLio.GameplayUI
{
    public class QuitButtonMediator : HButtonMediator<QuitButton>
    {
        [Inject] private GameStartSignal gameStart { get; set; }
        [Inject] private GameContinueSignal gameContinue { get; set; }
        [Inject] private GameRestartSignal gameRestart { get; set; }
        [Inject] private GameLostSignal gameLost { get; set; }
        [Inject] private WindowFactory windowFactory { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // Hidden during play, a continued one too, and shown again on restart or loss.
            gameStart.AddListener(Hide);
            gameContinue.AddListener(Hide);
            gameRestart.AddListener(Show);
            gameLost.AddListener(Show);

            // The button is shown immediately on register, before any game signal arrives.
            view.Show(0f);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            gameStart.RemoveListener(Hide);
            gameContinue.RemoveListener(Hide);
            gameRestart.RemoveListener(Show);
            gameLost.RemoveListener(Show);
        }

        protected override void OnClick()
        {
            // Each click creates a new QuitWindow through the factory and shows it with no delay.
            windowFactory.CreateWindow<QuitWindow>().Show(0f);
        }
    }
}
