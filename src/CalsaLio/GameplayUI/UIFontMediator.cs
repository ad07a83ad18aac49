using CalsaLio.Config;
using CalsaLio.GameplayUI.Config;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    /// <summary>
    /// Applies the configured font once, at register.
    /// </summary>
    public class UIFontMediator : HMediator<UIFont>
    {
        [Inject] private IConfigService configService { get; set; }

        public override void OnRegister()
        {
            var font = configService.GetConfig<GameplayUIViewConfig>().Font;

            // Without a loadable font, the Text keeps the one from its prefab.
            if (font != null)
            {
                view.SetFont(font);
            }
        }
    }
}
