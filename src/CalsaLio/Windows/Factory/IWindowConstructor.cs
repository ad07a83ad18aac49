namespace CalsaLio.Windows.Factory
{
    /// <summary>
    /// Prepares a new window before it is shown.
    /// </summary>
    public interface IWindowConstructor<TWindow> where TWindow : Window
    {
        void Construct(TWindow window);
    }
}
