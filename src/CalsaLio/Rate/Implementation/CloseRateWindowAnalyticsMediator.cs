/*
 * Logs the "later" rate-window event when the close button is clicked.
 */
namespace CalsaLio.Rate.Implementation
{
	public class CloseRateWindowAnalyticsMediator : RateWindowButtonAnalyticsMediatorBase
	{
		protected override void OnClick()
		{
			LogEvent("later");
		}
	}
}
