using System.Collections.Generic;
using JetBrains.Annotations;

namespace CalsaLio.Windows
{
    /// <summary>
    /// The windows WindowFactory created, until they are destroyed.
    /// </summary>
    [UsedImplicitly]
    public class WindowModel : IWindowModel
    {
        private readonly List<Window> windows = new List<Window>();

        public void Add(Window window)
        {
            windows.RemoveAll(w => w == null);
            windows.Add(window);
        }

        /// <summary>
        /// Hides every open window of that type; a window already hiding is left alone.
        /// </summary>
        public void Hide<TWindow>() where TWindow : Window
        {
            windows.RemoveAll(w => w == null);

            foreach (var window in windows.ToArray())
            {
                if (window is TWindow && !window.IsHiding)
                {
                    window.Hide();
                    windows.Remove(window);
                }
            }
        }
    }
}
