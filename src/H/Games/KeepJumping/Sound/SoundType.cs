namespace H.Games.KeepJumping.Sound
{
    /// <summary>
    /// Sound events; serialized as ints, so keep the values stable.
    /// </summary>
    public enum SoundType
    {
        PlayerTap = 0,
        Jump = 1,
        Turn = 2,
        Collect = 3,
        Kill = 4,
        HighScore = 5,
    }
}
