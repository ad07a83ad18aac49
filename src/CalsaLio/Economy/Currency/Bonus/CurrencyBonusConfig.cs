using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus
{
    [CreateAssetMenu(fileName = "CurrencyBonusConfig", menuName = "CalsaLio/Economy/CurrencyBonusConfig")]
    public class CurrencyBonusConfig : AbstractConfig
    {
        /// <summary>
        /// Soft currency granted by one finished Currency ad.
        /// </summary>
        public int amount;
    }
}
