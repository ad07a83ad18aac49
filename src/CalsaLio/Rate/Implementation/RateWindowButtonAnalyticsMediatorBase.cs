/*
 * Shared base for the rate-window analytics mediators: LogEvent sends the named event tagged
 * "menu" and "rate" through ST1 and ST2.
 */
namespace CalsaLio.Rate.Implementation
{
	using Analytics;
	using Strange;

	public abstract class RateWindowButtonAnalyticsMediatorBase : HButtonMediator<HButton>
	{
		[Inject]
		protected IAnalyticsService analytics;

		[Inject]
		protected AnalyticsEventFactory factory;
		
		protected void LogEvent(string eventName)
		{
			analytics.LogEvent(factory.CreateEvent(eventName).ST1("menu").ST2("rate"));
		}
	}
}
