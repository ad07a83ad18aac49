/*
 * Sends analytics events to Firebase Analytics, converting each stored parameter into a Firebase
 * Parameter; monetization events are logged the same way as ordinary ones.
 */
using Firebase.Analytics;
using UnityEngine;

namespace CalsaLio.Analytics.Services
{
	public class FirebaseAnalyticsService : IAnalyticsService 
	{
		
		public void LogEvent(AnalyticsEvent e) {
			FirebaseAnalytics.LogEvent(e.EventName, GetParameters(e));
		}
		
		public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
			FirebaseAnalytics.LogEvent(e.EventName, GetParameters(e));
		}

		private static Parameter[] GetParameters(AnalyticsEvent e)
		{
			var result = new Parameter[e.parameters.Count];
			
			var i = 0;
			foreach (var param in e.parameters)
			{
				// bool becomes text such as True, int widens to long, and double and string pass
				// through unchanged; any other type only produces an error log.
				if (param.Value is bool) {
					result[i] = new Parameter(param.Key, param.Value.ToString());
				} else if (param.Value is string) {
					result[i] = new Parameter(param.Key, (string)param.Value);
				} else if (param.Value is int) {
					result[i] = new Parameter(param.Key, (long)(int)param.Value);
				} else if (param.Value is double) {
					result[i] = new Parameter(param.Key, (double)param.Value);
				} else {
					Debug.LogErrorFormat("[FirebaseAnalytics] Incorrect type: {0}.", param.Value.GetType());
				}

				i++;
			}

			return result;
		}
	}
}
