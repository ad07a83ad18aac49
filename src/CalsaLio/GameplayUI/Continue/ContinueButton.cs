using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Offers a continue for a rewarded ad; driven by ContinueButtonMediator.
    /// </summary>
    public class ContinueButton : HButton
    {
    }
}
