// Stand-in for StrangeIoC's contexts (strange.extensions.context.*); the library is not available here.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        MonoBehaviour contextView { get; }
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>Root component of a context; views below it register with its context.</summary>
    public class ContextView : MonoBehaviour
    {
        public object context;

        protected virtual void OnDestroy()
        {
            (context as Context)?.OnRemove();
        }
    }

    /// <summary>Keeps the live contexts (first one = default for views outside any context view) and waiting views.</summary>
    public class Context : IContext
    {
        private static readonly List<Context> contexts = new List<Context>();
        private static readonly List<View> waiting = new List<View>();

        protected Context(MonoBehaviour view)
        {
            contextView = view;
            contexts.Add(this);
        }

        public static Context firstContext => contexts.Count > 0 ? contexts[0] : null;

        public MonoBehaviour contextView { get; private set; }

        /// <summary>Forgets every context, waiting view and the cross-context binder (called by EngineHost.Reset).</summary>
        internal static void EngineReset()
        {
            foreach (Context context in contexts.ToArray()) context.OnRemove();
            contexts.Clear();
            waiting.Clear();
            InjectionBinder.ResetCross();
        }

        /// <summary>The context leaves the list and stops reacting to signals.</summary>
        public virtual void OnRemove() { contexts.Remove(this); }

        internal static void RegisterView(View view)
        {
            if (view.context != null || waiting.Contains(view)) return;
            Context context = ContextFor(view);
            if (context == null) waiting.Add(view);
            else context.Register(view);
        }

        internal static void RemoveView(View view)
        {
            waiting.Remove(view);
            view.context?.Unregister(view);
            view.context = null;
        }

        /// <summary>Registers the waiting views that belong to this context.</summary>
        protected void MediateWaitingViews()
        {
            foreach (View view in waiting.ToArray())
            {
                if (view == null) waiting.Remove(view);
                else if (ContextFor(view) == this)
                {
                    waiting.Remove(view);
                    Register(view);
                }
            }
        }

        internal virtual void Register(View view) { view.context = this; }

        internal virtual void Unregister(View view) { }

        /// <summary>The context of the nearest ContextView above the view (itself included), else the first context.</summary>
        private static Context ContextFor(View view)
        {
            for (Transform t = view.transform; t != null; t = t.parent)
            {
                var contextView = t.GetComponent<ContextView>();
                if (contextView == null) continue;
                var own = contextView.context as Context;
                return own ?? contexts.Find(c => c.contextView != null && c.contextView.gameObject == contextView.gameObject);
            }
            return firstContext;
        }
    }

    /// <summary>A context with injection, signal-command and mediation binders; it starts in its constructor.</summary>
    public class MVCSContext : Context
    {
        public MVCSContext(MonoBehaviour view) : base(view)
        {
            var injector = new InjectionBinder();
            injectionBinder = injector;
            commandBinder = new SignalCommandBinder(injector);
            mediationBinder = new MediationBinder(injector);
            injector.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injector.Bind<ICommandBinder>().ToValue(commandBinder);
            injector.Bind<IMediationBinder>().ToValue(mediationBinder);
            injector.Bind<IContext>().ToValue(this);
            mapBindings();
            postBindings();
            Launch();
        }

        public IInjectionBinder injectionBinder { get; private set; }
        public ICommandBinder commandBinder { get; private set; }
        public IMediationBinder mediationBinder { get; private set; }

        /// <summary>Bindings of this context.</summary>
        protected virtual void mapBindings() { }

        /// <summary>After mapBindings: registers the views that waited for this context.</summary>
        protected virtual void postBindings()
        {
            MediateWaitingViews();
        }

        /// <summary>Last step of the start.</summary>
        public virtual void Launch() { }

        public override void OnRemove()
        {
            base.OnRemove();
            ((SignalCommandBinder)commandBinder).Detach();
        }

        internal override void Register(View view)
        {
            base.Register(view);
            ((MediationBinder)mediationBinder).Mediate(view);
        }

        internal override void Unregister(View view)
        {
            ((MediationBinder)mediationBinder).Remove(view);
        }
    }
}
