/*
 * Base for analytics commands, giving them the analytics service and events already filled with
 * the common parameters.
 */
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public abstract class AnalyticsCommand : HCommand
    {
        [Inject] protected AnalyticsEventFactory factory;
        [Inject] protected IAnalyticsService analytics;

        protected AnalyticsEvent Event(string eventName)
        {
            return factory.CreateEvent(eventName);
        }
    }
}
