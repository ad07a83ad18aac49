namespace CalsaLio.Windows
{
    /// <summary>
    /// Plays a window's show and hide animations. The return value is the duration in seconds.
    /// </summary>
    public interface IWindowAnimation
    {
        float Show();

        float Hide();
    }
}
