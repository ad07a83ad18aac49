/*
 * Serializable config entry that pairs one ad placement with its Android and iOS ad unit IDs.
 */
using CalsaLio.Ads.API.Data;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    [System.Serializable]
    public class AdPlacementData
    {
        [SerializeField] private AdPlacement placement;
        [SerializeField] private string androidID;
        [SerializeField] private string iOSID;

        public AdPlacement Placement => placement;

        /// <summary>
        /// Chosen from Application.platform on every read, so inside the editor or on any other
        /// platform the ID is an empty string, whatever the fields hold.
        /// </summary>
        public string ID
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return androidID;
                    case RuntimePlatform.IPhonePlayer:
                        return iOSID;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
