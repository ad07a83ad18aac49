using strange.extensions.command.impl;

namespace CalsaLio.Strange
{
    /// <summary>
    /// Base of the project's commands. The signal binder fills the [Inject] members, the signal
    /// payload included, before Execute runs.
    /// </summary>
    public abstract class HCommand : Command
    {
    }
}
