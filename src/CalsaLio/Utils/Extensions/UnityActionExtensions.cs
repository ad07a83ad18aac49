using UnityEngine.Events;

namespace CalsaLio.Utils.Extensions
{
    /// <summary>
    /// Invokes a delegate; a null delegate (no subscriber) does nothing.
    /// </summary>
    public static class UnityActionExtensions
    {
        public static void Dispatch(this UnityAction action)
        {
            action?.Invoke();
        }

        public static void Dispatch<T>(this UnityAction<T> action, T arg)
        {
            action?.Invoke(arg);
        }
    }
}
