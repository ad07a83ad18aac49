using CalsaLio.Utils;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs "resume" when the app gets focus back after losing it; the launch itself is logged by
    /// OnAppStartAnalyticsEventCommand. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class LaunchAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        /// <summary>
        /// The focus gained at start-up is not a resume.
        /// </summary>
        private bool wasFocusLost;

        public void Init()
        {
            PauseManager.OnFocus += OnFocus;
        }

        private void OnFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                wasFocusLost = true;
                return;
            }

            if (!wasFocusLost) return;

            wasFocusLost = false;
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Launch.RESUME)
                .ST1(AnalyticsCategory.LAUNCH)
                .Value(1));
        }
    }
}
