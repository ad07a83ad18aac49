namespace H.Games.KeepJumping.Enums
{
    /// <summary>
    /// The player's heading: Right along +Z, Left along +X. Code compares the int value with 0,
    /// so Right must stay 0.
    /// </summary>
    public enum MovementDirection
    {
        Right = 0,
        Left = 1,
    }
}
