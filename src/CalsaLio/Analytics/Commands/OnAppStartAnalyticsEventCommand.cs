/*
 * Logs launch as soon as the app starts, then starts a coroutine that logs launch_opened once both
 * gameplay scenes have loaded.
 */
using System.Collections;
using CalsaLio.Strange;
using CalsaLio.Utils;

namespace CalsaLio.Analytics.Commands
{
    public class OnAppStartAnalyticsEventCommand : HCommand
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        public override void Execute()
        {
            OnAppStart();
        }

        private void OnAppStart()
        {
            analytics.LogEvent(
                factory.CreateEvent(AnalyticsCategory.Launch.LAUNCH)
                    .ST1(AnalyticsCategory.LAUNCH)
                    .Value(1));

            CoroutineManager.StartCoroutine(LogLaunchOpened());
        }

        private IEnumerator LogLaunchOpened()
        {
            // Yielding null checks again on the next frame; if either scene never loads,
            // launch_opened is never logged.
            while (!CheckScenesLoaded())
            {
                yield return null;
            }

            analytics.LogEvent(
                factory.CreateEvent(AnalyticsCategory.Launch.LAUNCH_OPENED)
                    .ST1(AnalyticsCategory.LAUNCH)
                    .Value(1));
        }

        /// <summary>
        /// Both named scenes must be loaded, and one alone does not count.
        /// </summary>
        private bool CheckScenesLoaded()
        {
            return SceneUtils.IsSceneLoaded("Gameplay") &&
                   SceneUtils.IsSceneLoaded("GameplayUI");
        }
    }
}
