using CalsaLio.Ads.API.Models;
using CalsaLio.API;
using CalsaLio.Ads.Implementation.Models;
using CalsaLio.Core.Models;
using CalsaLio.Economy;
using CalsaLio.Purchases.API;
using CalsaLio.Statistics.API;
using CalsaLio.Strange;

namespace CalsaLio.Core.Commands
{
    /// <summary>
    /// Runs each application model's one-time setup, after every binding exists.
    /// </summary>
    public class InitCoreCommand : HCommand
    {
        [Inject] private IEconomyModel economyModel;
        [Inject] private ILifetimeStatistics lifetimeStatistics;
        [Inject] private ISessionStatistics sessionStatistics;
        [Inject] private IEconomyStatistics economyStatistics;
        [Inject] private IGameEndModel gameEndModel;
        [Inject] private IAdsEnabledModel adsEnabledModel;
        [Inject] private FullscreenAdsModel fullscreenAdsModel;
        [Inject] private BannerAdsModel bannerAdsModel;
        [Inject] private BannerPhaseModel bannerPhaseModel;
        [Inject] private IPurchasesModel purchasesModel;
        [Inject] private IChromakeyModel chromakeyModel;

        public override void Execute()
        {
            economyModel.Init();
            lifetimeStatistics.Init();
            sessionStatistics.Init();
            // Follows the economy model, whose balance it starts from.
            economyStatistics.Init();
            gameEndModel.Init();
            adsEnabledModel.Init(fullscreenAdsModel, bannerAdsModel);
            bannerPhaseModel.Init();
            purchasesModel.Init();
            // Registers its dev action through HApi, which is initialised by now.
            chromakeyModel.Init();
        }
    }
}
