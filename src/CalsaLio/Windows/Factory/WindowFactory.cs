using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Windows.Factory
{
    /// <summary>
    /// Creates windows from the prefabs at Resources/Windows/&lt;type name&gt;, under the Canvas
    /// named "WindowCanvas", and registers them with the window model.
    /// </summary>
    [UsedImplicitly]
    public class WindowFactory
    {
        public const string WINDOW_CANVAS_NAME = "WindowCanvas";
        private const string WINDOWS_PATH = "Windows/";

        [Inject] private IWindowModel windowModel;

        private Canvas windowCanvas;

        /// <summary>
        /// Null, with an error logged, when the prefab or the canvas is missing.
        /// </summary>
        public T CreateWindow<T>() where T : Window
        {
            var prefab = Resources.Load<GameObject>(WINDOWS_PATH + typeof(T).Name);
            var canvas = GetWindowCanvas();

            if (prefab == null || canvas == null)
            {
                Debug.LogErrorFormat("[{0}] Cannot create {1}: prefab found {2}, canvas found {3}.",
                    nameof(WindowFactory), typeof(T).Name, prefab != null, canvas != null);
                return null;
            }

            var window = Object.Instantiate(prefab, canvas.transform).GetComponent<T>();
            windowModel.Add(window);

            return window;
        }

        /// <summary>
        /// The constructor runs on the new window before the caller shows it.
        /// </summary>
        public TWindow CreateWindow<TWindow, TConstructor>(TConstructor constructor)
            where TWindow : Window
            where TConstructor : IWindowConstructor<TWindow>
        {
            var window = CreateWindow<TWindow>();

            if (window != null)
            {
                constructor.Construct(window);
            }

            return window;
        }

        /// <summary>
        /// Found once among the active canvases and looked up again after it is destroyed.
        /// </summary>
        private Canvas GetWindowCanvas()
        {
            if (windowCanvas == null)
            {
                foreach (var canvas in Object.FindObjectsOfType<Canvas>())
                {
                    if (canvas.name == WINDOW_CANVAS_NAME)
                    {
                        windowCanvas = canvas;
                        break;
                    }
                }
            }

            return windowCanvas;
        }
    }
}
