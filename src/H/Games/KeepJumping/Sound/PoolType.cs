namespace H.Games.KeepJumping.Sound
{
    /// <summary>
    /// How a sound picks its next clip.
    /// </summary>
    public enum PoolType
    {
        Ordered = 0,
        Random = 1,
    }
}
