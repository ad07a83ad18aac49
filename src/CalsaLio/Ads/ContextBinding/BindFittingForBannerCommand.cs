using CalsaLio.Ads.Implementation.Mediators;
using CalsaLio.Strange;
using CalsaLio.Utils.UI;

namespace CalsaLio.Ads.ContextBinding
{
    /// <summary>
    /// UI elements with a VerticalPositionChanger move up while a banner is visible.
    /// </summary>
    public class BindFittingForBannerCommand : HBindCommand
    {
        public override void Execute()
        {
            mediationBinder.BindView<VerticalPositionChanger>().ToMediator<FittingPositionForBannerMediator>();
        }
    }
}
