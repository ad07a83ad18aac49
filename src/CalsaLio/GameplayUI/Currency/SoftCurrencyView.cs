/*
 * Text view that shows the currency amount as a whole number and hides by deactivating itself.
 */
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Currency
{
    public class SoftCurrencyView : HText
    {
        public void SetCurrency(int amount)
        {
            SetText(amount.ToString("0"));
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
