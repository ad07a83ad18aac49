using System;
using UnityEngine;

namespace CalsaLio.Utils
{
    /// <summary>
    /// Raises OnFocus when the application gains or loses focus. The listening object is created on
    /// the first subscription and kept across scene loads.
    /// </summary>
    public class PauseManager : MonoBehaviour
    {
        private static PauseManager instance;
        private static Action<bool> onFocus;

        /// <summary>
        /// The argument is hasFocus.
        /// </summary>
        public static event Action<bool> OnFocus
        {
            add
            {
                CreateInstance();
                onFocus += value;
            }
            remove => onFocus -= value;
        }

        private static void CreateInstance()
        {
            if (instance == null)
            {
                var host = new GameObject(nameof(PauseManager));
                host.hideFlags = HideFlags.HideAndDontSave;
                instance = host.AddComponent<PauseManager>();
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            onFocus?.Invoke(hasFocus);
        }
    }
}
