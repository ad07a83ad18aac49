/*
 * Builds one button per available link, then shows the panel when the game ends and hides it on
 * restart. The show and hide listeners are removed in OnRemove.
 */
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    public class RedirectLinksMediator : HMediator<RedirectLinksView>
    {
        [Inject] private GameRestartSignal gameRestart { get; set; }
        [Inject] private GameEndSignal gameEnd { get; set; }
        [Inject] private IConfigService configService { get; set; }

        public override void OnRegister()
        {
            gameEnd.AddListener(view.Show);
            gameRestart.AddListener(view.Hide);
            
            // Buttons are built only here, once per registration, so a link that becomes available
            // later gets no button.
            PrepareButtons();

            // Hiding after the buttons are spawned also hides each new button, and the panel stays
            // hidden until the first game end.
            view.Hide();
        }

        private void PrepareButtons()
        {
            var config = configService.GetConfig<RedirectLinksConfig>();
            foreach (var data in config.Links)
            {
                if (data.IsAvailable)
                {
                    view.AddButton(data);
                }
            }
        }

        public override void OnRemove()
        {
            gameEnd.RemoveListener(view.Show);
            gameRestart.RemoveListener(view.Hide);
        }
    }
}
