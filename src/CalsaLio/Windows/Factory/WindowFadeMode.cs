namespace CalsaLio.Windows.Factory
{
    /// <summary>
    /// Whether a window's dimming background is shown (Viisible) or left out (Transparent).
    /// </summary>
    public enum WindowFadeMode
    {
        Viisible,
        Transparent
    }
}
