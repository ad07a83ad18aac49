/*
 * Shows the rate button only when the model allows it, checking once on Start and again at game
 * end and on restart. It hides the button when a game starts. A click opens the store rating page
 * through the model. Signal listeners are added on register and removed on remove.
 */
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Rater.API;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Rater.Implementation
{
    public class RaterButtonMediator : HButtonMediator<RaterButton>
    {
        [Inject] private IRaterModel raterModel { get; set; }
        [Inject] private GameRestartSignal gameRestartSignal { get; set; }
        [Inject] private GameEndSignal gameEndSignal { get; set; }
        [Inject] private GameStartSignal gameStartSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            gameStartSignal.AddListener(HideView);
            gameEndSignal.AddListener(TryShowRater);
            gameRestartSignal.AddListener(TryShowRater);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            gameStartSignal.RemoveListener(HideView);
            gameEndSignal.RemoveListener(TryShowRater);
            gameRestartSignal.RemoveListener(TryShowRater);
        }

        /// <summary>
        /// Unity calls Start once after the component is enabled, so the button has the right state
        /// before any game signal arrives.
        /// </summary>
        private void Start()
        {
            TryShowRater();
        }

        protected override void OnClick()
        {
            raterModel.OpenRatingPage();
        }

        /// <summary>
        /// Both branches set the state, so a check that fails hides the button even if it was shown
        /// before.
        /// </summary>
        private void TryShowRater()
        {
            if (raterModel.CanShowRaterButton())
            {
                view.Show(0f);
            }
            else
            {
                view.Hide();
            }
        }

        private void HideView()
        {
            view.Hide();
        }
    }
}
