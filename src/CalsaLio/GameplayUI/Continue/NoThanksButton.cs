using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue
{
    /// <summary>
    /// Declines the continue offer; driven by NoThanksButtonMediator.
    /// </summary>
    public class NoThanksButton : HButton
    {
    }
}
