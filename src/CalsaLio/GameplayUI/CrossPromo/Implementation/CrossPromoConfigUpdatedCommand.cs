/*
 * Command that refreshes cross-promo state: on execute it fetches the current CrossPromoConfig
 * from the config service and hands it to the injected ICrossPromoSetup in one call.
 */
using CalsaLio.Strange;
using CalsaLio.Config;
using CalsaLio.GameplayUI.CrossPromo.API;

namespace CalsaLio.GameplayUI.CrossPromo.Implementation
{
    public class CrossPromoConfigUpdatedCommand : HCommand
    {

        #region Dependencies

        [Inject] private ICrossPromoSetup crossPromoSetup { get; set; }
        [Inject] private IConfigService configService { get; set; }

        #endregion


        public override void Execute()
        {
            crossPromoSetup.Setup(configService.GetConfig<CrossPromoConfig>());
        }
    }
}
