/*
 * Holds one ad provider's per-platform app IDs and its placement list, and looks placements up
 * either by enum value or by the running platform's ad unit ID.
 */
using System.Linq;
using CalsaLio.Ads.API.Data;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    [System.Serializable]
    public class AdsProviderConfig
    {
        [SerializeField] private string androidAppID;
        [SerializeField] private string iOSAppID;

        [SerializeField] private AdPlacementData[] placements;

        public string AppID
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return androidAppID;
                    case RuntimePlatform.IPhonePlayer:
                        return iOSAppID;
                    default:
                        return string.Empty;
                }
            }
        }

        public AdPlacementData[] Placements => placements;

        /// <summary>
        /// Linear search that returns the first matching entry, so with duplicate placements the
        /// earlier one wins; returns null if the placement is not listed.
        /// </summary>
        public AdPlacementData GetAdPlacementData(AdPlacement placement)
        {
            return placements.FirstOrDefault(data => data.Placement == placement);
        }

        /// <summary>
        /// Matches against each entry's ID for the running platform; returns null when nothing
        /// matches.
        /// </summary>
        public AdPlacementData GetAdPlacementData(string adUnitID)
        {
            return placements.FirstOrDefault(data => data.ID == adUnitID);
        }
    }
}
