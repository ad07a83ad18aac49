namespace CalsaLio.Audio.API
{
    /// <summary>
    /// Kind of a sound effect. Serialized as an int, so keep the values stable.
    /// </summary>
    public enum SfxType
    {
        Button = 0
    }
}
