using CalsaLio.API;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs each activated customization item as a chosen preset. Init must run once after
    /// injection.
    /// </summary>
    [UsedImplicitly]
    public class CustomizationAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        public void Init()
        {
            HApi.OnCustomizationItemActivated += OnItemActivated;
        }

        private void OnItemActivated(CustomizationID item)
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Custom.PRESET_CHOSEN)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.CUSTOM)
                .Parameter(AnalyticsCategory.Menu.Custom.Params.PRESET_ID, item.itemID));
        }
    }
}
