/*
 * Logs the "thumbsdown" rate-window event on click.
 */
namespace CalsaLio.Rate.Implementation
{
	public class DownVoteButtonAnalyticsMediator : RateWindowButtonAnalyticsMediatorBase
	{
		protected override void OnClick()
		{
			LogEvent("thumbsdown");
		}
	}
}
