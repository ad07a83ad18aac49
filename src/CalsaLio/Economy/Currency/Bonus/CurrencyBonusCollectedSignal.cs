using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus
{
    /// <summary>
    /// Carries the amount of a collected currency bonus.
    /// </summary>
    public class CurrencyBonusCollectedSignal : HSignal<int>
    {
    }
}
