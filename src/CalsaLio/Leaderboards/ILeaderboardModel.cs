namespace CalsaLio.Leaderboards
{
    public interface ILeaderboardModel
    {
        /// <summary>
        /// Records a new best score with the player's current nickname and avatar.
        /// </summary>
        void SetMyBestScore(int score, string nickname, int avatar);
    }
}
