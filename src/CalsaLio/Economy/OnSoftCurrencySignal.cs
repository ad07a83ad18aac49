using CalsaLio.Strange;

namespace CalsaLio.Economy
{
    /// <summary>
    /// Carries the new soft-currency balance after each change.
    /// </summary>
    public class OnSoftCurrencySignal : HSignal<int>
    {
    }
}
