namespace CalsaLio.GameplayUI.Config
{
    /// <summary>
    /// Colour roles of the gameplay UI; serialized as ints, so keep the values stable.
    /// </summary>
    public enum GameplayUIColorType
    {
        Main = 0,
        Accent = 1,
        Background = 2,
        Text = 3,
    }
}
