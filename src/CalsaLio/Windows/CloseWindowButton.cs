using CalsaLio.Strange;

namespace CalsaLio.Windows
{
    /// <summary>
    /// Closes the window it sits in; see CloseWindowButtonMediator.
    /// </summary>
    public class CloseWindowButton : HButton
    {
    }
}
