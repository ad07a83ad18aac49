namespace CalsaLio.Statistics.API
{
    public interface IEconomyStatistics
    {
        int RetentionBonusesClaimed { get; }
        CurrencyBalance SoftCurrencyBalance { get; }
        void Init();
    }

    /// <summary>
    /// Everything ever added to and spent from a currency.
    /// </summary>
    public class CurrencyBalance
    {
        public readonly int added;
        public readonly int spent;

        public CurrencyBalance(int added, int spent)
        {
            this.added = added;
            this.spent = spent;
        }
    }
}
