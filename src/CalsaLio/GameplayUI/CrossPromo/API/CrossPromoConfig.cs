/*
 * Holds whether cross-promotion is on and the list of promoted games. Games returns the live list
 * itself, and ConfigService caches one instance per type, so a caller that changes the list
 * changes it for every other reader.
 */
using System.Collections.Generic;
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.GameplayUI.CrossPromo.API
{
    /// <summary>
    /// Enable flag and the ordered rotation of promoted games.
    /// </summary>
    [CreateAssetMenu(fileName = "CrossPromoConfig", menuName = "CalsaLio/CrossPromo/CrossPromoConfig")]
    public class CrossPromoConfig : AbstractConfig
    {
        [SerializeField] private bool isEnabled;
        [SerializeField] private List<CrossPromoGame> games = new List<CrossPromoGame>();

        public bool IsEnabled => isEnabled;
        public List<CrossPromoGame> Games => games;
    }
}
