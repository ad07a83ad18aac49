/*
 * Logs a nickname change under the menu, options and profile categories, with no value set.
 */
namespace CalsaLio.Analytics.Commands
{
    public class NicknameChangedAnalyticsCommand : AnalyticsCommand
    {
        public override void Execute()
        {
            analytics.LogEvent(Event(AnalyticsCategory.Menu.Options.Profile.NAME_CHANGED)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS)
                .ST3(AnalyticsCategory.Menu.Options.PROFILE));
        }
    }
}
