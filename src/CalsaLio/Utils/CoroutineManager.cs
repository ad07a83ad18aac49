using System.Collections;
using UnityEngine;

namespace CalsaLio.Utils
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours, on a hidden object that is created
    /// on first use and kept across scene loads.
    /// </summary>
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager instance;

        private static CoroutineManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var host = new GameObject(nameof(CoroutineManager));
                    host.hideFlags = HideFlags.HideAndDontSave;
                    instance = host.AddComponent<CoroutineManager>();
                }

                return instance;
            }
        }

        public new static Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        /// <summary>
        /// Does nothing for a null routine or once the host is gone.
        /// </summary>
        public new static void StopCoroutine(Coroutine routine)
        {
            if (routine != null && instance != null)
            {
                ((MonoBehaviour)instance).StopCoroutine(routine);
            }
        }
    }
}
