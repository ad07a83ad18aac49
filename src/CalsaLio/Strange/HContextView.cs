using strange.extensions.context.impl;

namespace CalsaLio.Strange
{
    /// <summary>
    /// Scene entry point that creates its context on Awake. T needs a (MonoBehaviour view)
    /// constructor.
    /// </summary>
    public class HContextView<T> : ContextView where T : HContext
    {
        protected virtual void Awake()
        {
            // An explicit array: Object's implicit bool conversion would pick CreateInstance(Type, bool).
            context = (T)System.Activator.CreateInstance(typeof(T), new object[] { this });
        }
    }
}
