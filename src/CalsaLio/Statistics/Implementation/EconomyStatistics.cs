using CalsaLio.Economy;
using CalsaLio.Statistics.API;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Statistics.Implementation
{
    /// <summary>
    /// Soft currency added and spent over the app's lifetime, kept in player prefs. Init must run
    /// once, after the economy model has loaded the balance.
    /// </summary>
    [UsedImplicitly]
    public class EconomyStatistics : IEconomyStatistics
    {
        private const string KEY_BASE = "CalsaLio.Statistics.";

        [Inject] private IEconomyModel economy;

        private readonly IntPP added = new IntPP(KEY_BASE + "softCurrencyAdded", 0);
        private readonly IntPP spent = new IntPP(KEY_BASE + "softCurrencySpent", 0);

        private int lastBalance;

        /// <summary>
        /// This code has no retention bonuses, so none are ever claimed.
        /// </summary>
        public int RetentionBonusesClaimed => 0;
        public CurrencyBalance SoftCurrencyBalance => new CurrencyBalance(added, spent);

        public void Init()
        {
            lastBalance = economy.SoftCurrency;
            economy.OnSoftCurrency.AddListener(OnSoftCurrency);
        }

        /// <summary>
        /// The change from the last known balance counts as added or spent.
        /// </summary>
        private void OnSoftCurrency(int balance)
        {
            var change = balance - lastBalance;
            lastBalance = balance;
            if (change > 0)
            {
                added.Value = added + change;
            }
            else if (change < 0)
            {
                spent.Value = spent - change;
            }
        }
    }
}
