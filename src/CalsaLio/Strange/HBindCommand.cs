using strange.extensions.mediation.api;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A command that registers bindings in the context that runs it. injectionBinder and
    /// commandBinder come from Command; the context binds its mediation binder for injection too.
    /// </summary>
    public abstract class HBindCommand : HCommand
    {
        [Inject] public IMediationBinder mediationBinder { get; set; }
    }
}
