using UnityEngine;

namespace CalsaLio.Config
{
    /// <summary>
    /// Store identifiers of the app; IOSAppId is the numeric App Store id.
    /// </summary>
    [CreateAssetMenu(fileName = "AppIdentificationConfig.asset", menuName = "CalsaLio/AppIdentificationConfig")]
    public class AppIdentificationConfig : AbstractConfig
    {
        [SerializeField]
        private string iOSAppId = string.Empty;

        public string IOSAppId => iOSAppId;
    }
}
