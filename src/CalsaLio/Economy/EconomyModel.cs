using CalsaLio.API;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Economy
{
    /// <summary>
    /// Keeps the balance and the active customization items in player prefs, so both last across
    /// sessions. Init must run once after injection.
    /// </summary>
    [UsedImplicitly]
    public class EconomyModel : IEconomyModel
    {
        private const string SOFT_CURRENCY_KEY = "CalsaLio.Economy.SoftCurrency";
        private const string ACTIVE_ITEM_KEY_PATTERN = "CalsaLio.Economy.ActiveItem.{0}";

        [Inject]
        public OnSoftCurrencySignal OnSoftCurrency { get; private set; }

        public int SoftCurrency
        {
            get => HPlayerPrefs.GetInt(SOFT_CURRENCY_KEY, 0);
            set
            {
                // Writing the same balance again neither stores nor notifies.
                if (value == SoftCurrency) return;

                HPlayerPrefs.SetInt(SOFT_CURRENCY_KEY, value);
                OnSoftCurrency.Dispatch(value);
            }
        }

        /// <summary>
        /// Empty when no item of the category was activated yet.
        /// </summary>
        public string GetActiveCustomizationItemID(string category)
        {
            return HPlayerPrefs.GetString(string.Format(ACTIVE_ITEM_KEY_PATTERN, category), string.Empty);
        }

        /// <summary>
        /// Listens to HApi's customization path, so each activated item becomes the active one of
        /// its category.
        /// </summary>
        public void Init()
        {
            HApi.OnCustomizationItemActivated += SaveActiveItem;
        }

        private void SaveActiveItem(CustomizationID customizationID)
        {
            HPlayerPrefs.SetString(string.Format(ACTIVE_ITEM_KEY_PATTERN, customizationID.categoryID),
                customizationID.itemID);
        }
    }
}
