namespace CalsaLio.GameplayUI.CrossPromo.API
{
    /// <summary>
    /// The setup side: chooses and prepares the promoted game from the config.
    /// </summary>
    public interface ICrossPromoSetup
    {
        void Setup(CrossPromoConfig config);
    }
}
