using strange.extensions.context.impl;
using UnityEngine;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A context whose start runs the commands bound to HMapContextBindingsSignal, then those
    /// bound to HPostContextBindingsSignal.
    /// </summary>
    public class HContext : MVCSContext
    {
        public HContext(MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// The Bind commands run before the waiting views are mediated, so their mediation bindings
        /// apply to those views; the Init commands run after.
        /// </summary>
        protected override void postBindings()
        {
            Dispatch<HMapContextBindingsSignal>();
            base.postBindings();
            Dispatch<HPostContextBindingsSignal>();
        }

        /// <summary>
        /// An unbound signal is bound here, in this context only, so each context runs its own
        /// commands.
        /// </summary>
        private void Dispatch<T>() where T : HSignal
        {
            if (injectionBinder.GetBinding<T>() == null)
            {
                injectionBinder.Bind<T>().ToSingleton();
            }

            injectionBinder.GetInstance<T>().Dispatch();
        }
    }
}
