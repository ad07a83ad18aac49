using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Economy
{
    [CreateAssetMenu(fileName = "EconomyConfig", menuName = "CalsaLio/Economy/EconomyConfig")]
    public class EconomyConfig : AbstractConfig
    {
        /// <summary>
        /// True hides the soft-currency view for the whole session.
        /// </summary>
        public bool shouldHideSoftCurrency;
    }
}
