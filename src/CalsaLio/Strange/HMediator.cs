using strange.extensions.mediation.impl;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A mediator with a typed view. The view is injected before OnRegister runs.
    /// </summary>
    public abstract class HMediator<T> : Mediator
    {
        [Inject] protected T view;
    }
}
