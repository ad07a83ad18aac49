namespace CalsaLio.GameplayUI.Rater.API
{
    public interface IRaterModel
    {
        /// <summary>
        /// Kept across sessions.
        /// </summary>
        bool IsRated { get; set; }

        bool CanShowRaterButton();
        void OpenRatingPage();
    }
}
