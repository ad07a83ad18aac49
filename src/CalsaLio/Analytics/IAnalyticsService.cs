namespace CalsaLio.Analytics
{
    /// <summary>
    /// Sends events to an analytics back end.
    /// </summary>
    public interface IAnalyticsService
    {
        void LogEvent(AnalyticsEvent e);
        void LogMonetizationEvent(MonetizationAnalyticsEvent e);
    }
}
