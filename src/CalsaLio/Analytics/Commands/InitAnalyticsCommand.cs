/*
 * Starts six analytics models by calling Init on each, in the order listed. Each model comes in by
 * injection, and this command only triggers its setup; what each model then tracks lives inside
 * that model.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class InitAnalyticsCommand : HCommand
    {
        [Inject] private CustomizationAnalyticsModel customizationAnalytics;
        [Inject] private HighScoreAnalyticsModel highScoreAnalytics;
        [Inject] private LaunchAnalyticsModel launchAnalytics;
        [Inject] private InputAnalyticsModel inputAnalytics;
        [Inject] private PurchasesAnalyticsModel purchasesAnalytics;
        [Inject] private IOSRestoreAnalyticsModel iosRestoreAnalytics;

        public override void Execute()
        {
            InitAnalytics();
        }

        private void InitAnalytics()
        {
            customizationAnalytics.Init();
            highScoreAnalytics.Init();
            launchAnalytics.Init();
            inputAnalytics.Init();
            purchasesAnalytics.Init();
            iosRestoreAnalytics.Init();
        }
    }
}
