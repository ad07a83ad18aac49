/*
 * Runs the shared interstitial flow of its base command for the Restart placement, gated by the
 * config's restart-ad flag, which defaults to enabled.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Ads.Implementation.Models;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Implementation.Signals;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Implementation.Commands
{
    public class TryShowRestartAdCommand : HInterstitialAdCommand
    {
        protected override AdPlacement AdPlacement => AdPlacement.Restart;
        protected override bool AdEnabled => Config.IsRestartAdEnabled;
    }
}
