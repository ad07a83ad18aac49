namespace CalsaLio.Auth
{
    /// <summary>
    /// The player's id and its kind.
    /// </summary>
    public interface IAuthService
    {
        string UserID { get; }
        string GetUserIDType();
    }
}
