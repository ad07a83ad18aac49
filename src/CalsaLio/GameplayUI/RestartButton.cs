using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    /// <summary>
    /// Its show and hide rules are set by RestartButtonMediator.
    /// </summary>
    public class RestartButton : HButton
    {
    }
}
