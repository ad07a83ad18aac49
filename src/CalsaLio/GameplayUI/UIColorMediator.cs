/*
 * Applies the configured color once on register by looking up the view's color type in
 * GameplayUIViewConfig. Nothing here listens for later config changes.
 */
using CalsaLio.Config;
using CalsaLio.GameplayUI.Config;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    public class UIColorMediator : HMediator<UIColor>
    {
        [Inject] private IConfigService configService { get; set; }

        public override void OnRegister()
        {
            var uiConfig = configService.GetConfig<GameplayUIViewConfig>();
            var color = uiConfig.GetColor(view.Type);
            view.SetColor(color);
        }
    }
}
