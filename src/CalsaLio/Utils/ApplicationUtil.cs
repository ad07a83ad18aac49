using UnityEngine;

namespace CalsaLio.Utils
{
    public static class ApplicationUtil
    {
        /// <summary>
        /// The platform the application runs on.
        /// </summary>
        public static RuntimePlatform Platform => Application.platform;
    }
}
