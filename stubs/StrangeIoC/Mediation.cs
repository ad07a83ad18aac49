// Stand-in for StrangeIoC's mediation (strange.extensions.mediation.*); the library is not available here.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    /// <summary>View type → mediators added to each registered view of that type.</summary>
    public interface IMediationBinding
    {
        IMediationBinding ToMediator<T>();
        IMediationBinding ToMediator(Type mediator);
    }

    public interface IMediationBinder
    {
        IMediationBinding BindView<T>();
        IMediationBinding BindView(Type view);
        void Unbind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    /// <summary>A component that registers with its context on Awake and gets its bound mediators.</summary>
    public class View : MonoBehaviour
    {
        internal Context context;

        protected virtual void Awake() { Context.RegisterView(this); }

        protected virtual void OnDestroy() { Context.RemoveView(this); }
    }

    /// <summary>A component added next to a view; OnRegister runs after its [Inject] members (the view included) are set.</summary>
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding ToMediator<T>() { return ToMediator(typeof(T)); }

        public IMediationBinding ToMediator(Type mediator)
        {
            if (!mediators.Contains(mediator)) mediators.Add(mediator);
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly InjectionBinder injector;
        private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, List<Component>> mediated = new Dictionary<View, List<Component>>();

        public MediationBinder(InjectionBinder injector) { this.injector = injector; }

        public IMediationBinding BindView<T>() { return BindView(typeof(T)); }

        public IMediationBinding BindView(Type view)
        {
            MediationBinding binding;
            if (!bindings.TryGetValue(view, out binding))
            {
                binding = new MediationBinding();
                bindings[view] = binding;
            }
            return binding;
        }

        public void Unbind<T>() { bindings.Remove(typeof(T)); }

        /// <summary>Injects the view, then adds, injects (view by type) and registers the mediators bound to its type and base types.</summary>
        internal void Mediate(View view)
        {
            injector.Inject(view, null);
            var list = new List<Component>();
            mediated[view] = list;
            var done = new List<Type>();
            var extras = new[] { new KeyValuePair<Type, object>(view.GetType(), view) };
            for (Type type = view.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MediationBinding binding;
                if (!bindings.TryGetValue(type, out binding)) continue;
                foreach (Type mediatorType in binding.mediators.ToArray())
                {
                    if (done.Contains(mediatorType)) continue;
                    done.Add(mediatorType);
                    Component mediator = view.gameObject.AddComponent(mediatorType);
                    list.Add(mediator);
                    injector.Inject(mediator, extras);
                    (mediator as Mediator)?.OnRegister();
                }
            }
        }

        /// <summary>Calls OnRemove on the view's mediators.</summary>
        internal void Remove(View view)
        {
            List<Component> list;
            if (!mediated.TryGetValue(view, out list)) return;
            mediated.Remove(view);
            foreach (Component mediator in list) (mediator as Mediator)?.OnRemove();
        }
    }
}
