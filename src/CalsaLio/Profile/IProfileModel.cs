namespace CalsaLio.Profile
{
    /// <summary>
    /// The player's nickname and avatar index.
    /// </summary>
    public interface IProfileModel
    {
        string Nickname { get; }
        int Avatar { get; }
    }
}
