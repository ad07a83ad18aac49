/*
 * Logs the "thumbsup" rate-window event on click.
 */
namespace CalsaLio.Rate.Implementation
{
	public class UpVoteButtonAnalyticsMediator : RateWindowButtonAnalyticsMediatorBase
	{
		protected override void OnClick()
		{
			LogEvent("thumbsup");
		}
	}
}
