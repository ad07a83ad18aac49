/*
 * Sends analytics events to the AppsFlyer SDK, turning every parameter value into a string. The
 * constructor configures the SDK per platform. Both logging methods send the same rich event, so
 * monetization events carry cents only as an ordinary parameter.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Config;
using CalsaLio.Utils;
using UnityEngine;

namespace CalsaLio.Analytics.Services
{
	public class AppsFlyerAnalyticsService : IAnalyticsService 
	{

		public AppsFlyerAnalyticsService(AFAnalyticsConfig afAnalyticsConfig,
			                                AppIdentificationConfig appIdentificationConfig)
		{
			AppsFlyer.setCustomerUserID(SystemInfo.deviceUniqueIdentifier);
			AppsFlyer.setIsDebug(false);

			// iOS takes the app id from config and tracks the launch here, while Android uses the
			// application identifier and init. Other platforms get only the user id and the debug
			// flag.
			if (ApplicationUtil.Platform == RuntimePlatform.IPhonePlayer) {
				AppsFlyer.setAppID(appIdentificationConfig.IOSAppId);
				AppsFlyer.setAppsFlyerKey(afAnalyticsConfig.devKey);
				AppsFlyer.trackAppLaunch();
			}
			
			if (ApplicationUtil.Platform == RuntimePlatform.Android) {
				AppsFlyer.setAppID(Application.identifier);
				AppsFlyer.init(afAnalyticsConfig.devKey);
			}
		}
		
		public void LogEvent(AnalyticsEvent e) {
			AppsFlyer.trackRichEvent(e.EventName, GetParameters(e));
		}
		
		public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
			AppsFlyer.trackRichEvent(e.EventName, GetParameters(e));
		}

		private static Dictionary<string, string> GetParameters(AnalyticsEvent e) {
			return e.parameters.ToDictionary(q => q.Key, q => q.Value.ToString());
		}
		
	}
}
