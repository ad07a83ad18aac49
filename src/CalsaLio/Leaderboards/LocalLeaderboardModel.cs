using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Leaderboards
{
    /// <summary>
    /// Keeps the player's own entry in player prefs; a lower score never replaces a higher one.
    /// </summary>
    [UsedImplicitly]
    public class LocalLeaderboardModel : ILeaderboardModel
    {
        private const string KEY_BASE = "CalsaLio.Leaderboards.";

        public int MyBestScore => HPlayerPrefs.GetInt(KEY_BASE + "score", 0);

        public void SetMyBestScore(int score, string nickname, int avatar)
        {
            if (score <= MyBestScore) return;

            HPlayerPrefs.SetInt(KEY_BASE + "score", score);
            HPlayerPrefs.SetString(KEY_BASE + "nickname", nickname);
            HPlayerPrefs.SetInt(KEY_BASE + "avatar", avatar);
        }
    }
}
