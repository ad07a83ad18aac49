using CalsaLio.Strange;

namespace CalsaLio.Core
{
    /// <summary>
    /// Entry point of the "Core" scene that creates the CoreContext. Windows open on its window
    /// canvas.
    /// </summary>
    public class CoreContextView : HContextView<CoreContext>
    {
    }
}
