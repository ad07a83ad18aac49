namespace CalsaLio.Economy
{
    /// <summary>
    /// The soft-currency balance ("chips") and the active customization item per category.
    /// </summary>
    public interface IEconomyModel
    {
        /// <summary>
        /// Setting it stores the balance and dispatches OnSoftCurrency when the value changes.
        /// </summary>
        int SoftCurrency { get; set; }

        OnSoftCurrencySignal OnSoftCurrency { get; }

        string GetActiveCustomizationItemID(string category);

        void Init();
    }
}
