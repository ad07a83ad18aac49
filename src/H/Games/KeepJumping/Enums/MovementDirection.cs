namespace H.Games.KeepJumping.Enums
{
    /// <summary>
    /// The player's heading: Right along +Z, Left along +X.
    /// </summary>
    public enum MovementDirection
    {
        Right = 0,
        Left = 1,
    }
}
