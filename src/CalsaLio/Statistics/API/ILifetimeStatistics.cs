namespace CalsaLio.Statistics.API
{
    /// <summary>
    /// Counters kept across sessions.
    /// </summary>
    public interface ILifetimeStatistics
    {
        int GamesPlayed { get; }
        int SessionsCount { get; }
        int TapsCount { get; }
        void Init();
    }
}
