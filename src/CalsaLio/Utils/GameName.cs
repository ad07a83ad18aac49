using UnityEngine;

namespace CalsaLio.Utils
{
    public static class GameName
    {
        /// <summary>
        /// The last part of the bundle ID, e.g. "keepjumping" for "com.studio.keepjumping".
        /// </summary>
        public static string FromBundleID
        {
            get
            {
                var bundleId = Application.identifier ?? string.Empty;
                return bundleId.Substring(bundleId.LastIndexOf('.') + 1);
            }
        }
    }
}
