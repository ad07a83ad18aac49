/*
 * Fan-out analytics service. On the first event it builds the HBI, AppsFlyer and Firebase services
 * from config, then forwards every event to each of them in that order. Because the services are
 * built lazily, no SDK starts until something is logged.
 */
using System.Collections.Generic;
using CalsaLio.Config;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Analytics.Services
{
	[UsedImplicitly]
	public class MainAnalyticsService : IAnalyticsService {
		
		[Inject]
		private IConfigService config;
		
		private readonly List<IAnalyticsService> services = new List<IAnalyticsService>();
		private bool initialized;

		public void LogEvent(AnalyticsEvent e)
		{
			TryInit();
			
			Debug.LogFormat("[Analytics] Sending analytics event: {0}.", e);
			
			foreach (var service in services)
			{
				service.LogEvent(e);
			}
		}

		public void LogMonetizationEvent(MonetizationAnalyticsEvent e)
		{
			TryInit();
			
			Debug.LogFormat("[Analytics] Sending monetization analytics event: {0}.", e);
			
			foreach (var service in services)
			{
				service.LogMonetizationEvent(e);
			}
		}

		private void TryInit()
		{
			if(initialized) return;
			
			Init();
		}

		private void Init()
		{
			var analyticsConfig = config.GetConfig<AnalyticsConfig>();
			
			if (analyticsConfig != null)
			{
				services.Add(new HBIAnalyticsService(analyticsConfig.HBI));
				services.Add(new AppsFlyerAnalyticsService(analyticsConfig.AppsFlyer, config.GetConfig<AppIdentificationConfig>()));
				services.Add(new FirebaseAnalyticsService());
			}
			else
			{
				Debug.LogError("[Init] Analytics config not found.");
			}
			
			// This is set even when the config was missing, so Init is not retried and later
			// events are only written to the console.
			initialized = true;
		}
	}
}
