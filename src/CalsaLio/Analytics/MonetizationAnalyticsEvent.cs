/*
 * Analytics event that stores an amount in cents as one of its parameters, so that monetization
 * services can read it back.
 */
namespace CalsaLio.Analytics {
	
	public class MonetizationAnalyticsEvent : AnalyticsEvent {
		private const string CENTS_KEY = "cents";
		
		private MonetizationAnalyticsEvent(string eventName, int cents) : base(eventName) {
			parameters.Add(CENTS_KEY, cents);
		}
		
		/// <summary>
		/// Returns 0 if the cents entry has been removed from the parameters.
		/// </summary>
		public int Cents => parameters.ContainsKey(CENTS_KEY) ? (int) parameters[CENTS_KEY] : 0;
		
		public static MonetizationAnalyticsEvent Create(string eventName, int cents) {
			return new MonetizationAnalyticsEvent(eventName, cents);
		}

	}
}
