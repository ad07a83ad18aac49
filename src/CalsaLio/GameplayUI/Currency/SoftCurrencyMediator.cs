/*
 * Keeps the soft-currency label in step with the economy model. On register it subscribes
 * view.SetCurrency to currency changes, hides the view when the economy config asks for it, and
 * writes the current amount straight away so the label is right before any change event. OnRemove
 * drops that same listener.
 */
using CalsaLio.Config;
using CalsaLio.Economy;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Currency
{
    public class SoftCurrencyMediator : HMediator<SoftCurrencyView>
    {
        [Inject] private IEconomyModel economy { get; set; }
        [Inject] private IConfigService configService { get; set; }

        public override void OnRegister()
        {
            economy.OnSoftCurrency.AddListener(view.SetCurrency);
            InitializeView();
        }

        private void InitializeView()
        {
            var economyConfig = configService.GetConfig<EconomyConfig>();
            var shouldHideSoftCurrency = economyConfig.shouldHideSoftCurrency;

            if (shouldHideSoftCurrency)
            {
                // Hiding only deactivates the label; the listener stays and the amount is still
                // written below.
                view.Hide();
            }

            view.SetCurrency(economy.SoftCurrency);
        }

        public override void OnRemove()
        {
            economy.OnSoftCurrency.RemoveListener(view.SetCurrency);
        }
    }
}
