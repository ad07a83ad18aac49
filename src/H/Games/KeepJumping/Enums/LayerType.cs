namespace H.Games.KeepJumping.Enums
{
    /// <summary>
    /// Gameplay layers; LayerConverter maps each to its project layer name.
    /// </summary>
    public enum LayerType
    {
        Platform,
        Gap,
        Player,
        Gems,
        Particle,
        JumpButton,
        Environment,
    }
}
