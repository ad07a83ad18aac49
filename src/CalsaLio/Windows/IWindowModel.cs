namespace CalsaLio.Windows
{
    /// <summary>
    /// Keeps the open windows, so one can be hidden by its type.
    /// </summary>
    public interface IWindowModel
    {
        void Add(Window window);

        void Hide<TWindow>() where TWindow : Window;
    }
}
