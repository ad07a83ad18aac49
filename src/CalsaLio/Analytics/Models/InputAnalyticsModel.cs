using CalsaLio.Utils;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs each loss of application focus. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class InputAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        public void Init()
        {
            PauseManager.OnFocus += OnFocus;
        }

        private void OnFocus(bool hasFocus)
        {
            if (hasFocus) return;

            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.FOCUS_LOST)
                .ST1(AnalyticsCategory.GAMEPLAY));
        }
    }
}
