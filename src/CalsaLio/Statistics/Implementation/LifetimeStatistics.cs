/*
 * Keeps three all-time counters for games played, sessions and taps in IntPP player-pref wrappers,
 * so the values persist across launches. Init adds one session and then subscribes to the game-end
 * and tap signals. Each of those handlers adds one to its counter and stores the new total.
 */
using CalsaLio.Core.Signals;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Implementation.Signals;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Statistics.Implementation
{
    /// <summary>
    /// Counters kept in player prefs. Init must run once per session: it counts the session and
    /// starts counting games and taps.
    /// </summary>
    [UsedImplicitly]
    public class LifetimeStatistics : ILifetimeStatistics
    {
        private const string KEY_BASE = "CalsaLio.Statistics.";

        [Inject] private GameEndSignal gameEnd;
        [Inject] private TapSignal tap;

        private readonly IntPP gamesPlayed = new IntPP(KEY_BASE + "gamesPlayed", 0);
        private readonly IntPP sessionsCount = new IntPP(KEY_BASE + "sessionsCount", 0);
        private readonly IntPP tapsCount = new IntPP(KEY_BASE + "tapsCount", 0);

        public int GamesPlayed => gamesPlayed;
        public int SessionsCount => sessionsCount;
        public int TapsCount => tapsCount;

        public void Init()
        {
            // A stored count of 4 becomes 5 here. A second Init in the same run would raise it
            // again, to 6.
            sessionsCount.Value = sessionsCount + 1;
            gameEnd.AddListener(OnGameEnd);
            tap.AddListener(OnTap);
        }

        private void OnGameEnd()
        {
            gamesPlayed.Value = gamesPlayed + 1;
        }

        private void OnTap()
        {
            tapsCount.Value = tapsCount + 1;
        }
    }
}
