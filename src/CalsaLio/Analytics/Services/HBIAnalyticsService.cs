/*
 * Sends analytics events through the hbi client by handing over the raw parameter dictionary; for
 * monetization events it also passes cents separately.
 */
using CalsaLio.GDPR.API;

namespace CalsaLio.Analytics.Services
{
	public class HBIAnalyticsService : IAnalyticsService 
	{
		private readonly dorrania.Analytics hbi;
		
		public HBIAnalyticsService(HBIAnalyticsConfig config) {
			hbi = new dorrania.Analytics(config.ProjectName, config.Sku, UnityEngine.Debug.isDebugBuild, string.Empty);
			
			if (UnityEngine.Debug.isDebugBuild) {
				UnityEngine.Debug.LogFormat("[HBI] UserID: {0}.", hbi.UserId());
			}

            // Outside the editor, the stored GDPR consent decides whether sensitive data may be
            // sent; in the editor this call is skipped.
            if (!UnityEngine.Application.isEditor)
            {
                var consent = PlayerConsents.GetGDPRConsent();
                hbi.AllowSendSensitiveData(consent);
            }
        }

		public void LogEvent(AnalyticsEvent e) {
			hbi.LogEvent(e.parameters);
		}

		public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
			hbi.LogMonetizeEvent(e.parameters, e.Cents);
		}

		
	}
}
