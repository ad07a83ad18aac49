// Stand-in for StrangeIoC's injector (strange.extensions.injector.*); the library is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    /// <summary>Thrown when a type cannot be resolved or injected.</summary>
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    /// <summary>Fills the [Inject] members of an existing object.</summary>
    public interface IInjector
    {
        object Inject(object target);
    }

    /// <summary>One key → how to produce its instance.</summary>
    public interface IInjectionBinding
    {
        Type key { get; }
        bool isCrossContext { get; }
        IInjectionBinding To<T>();
        IInjectionBinding To(Type concrete);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding CrossContext();
    }

    /// <summary>A context's type bindings (falls back to the one cross-context binder).</summary>
    public interface IInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding(Type key);
        void Unbind<T>();
        void Unbind(Type key);
        T GetInstance<T>();
        object GetInstance(Type key);
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        internal readonly InjectionBinder owner;
        internal Type concrete;
        internal bool singleton, hasValue, injected;
        internal object instance;

        internal InjectionBinding(InjectionBinder owner, Type key)
        {
            this.owner = owner;
            this.key = key;
            concrete = key;
        }

        public Type key { get; }
        public bool isCrossContext { get; private set; }

        public IInjectionBinding To<T>() { return To(typeof(T)); }

        public IInjectionBinding To(Type type) { concrete = type; return this; }

        public IInjectionBinding ToSingleton() { singleton = true; return this; }

        public IInjectionBinding ToValue(object value)
        {
            hasValue = true;
            instance = value;
            return this;
        }

        /// <summary>Moves the binding to the shared cross-context binder; an existing shared binding of the key wins.</summary>
        public IInjectionBinding CrossContext()
        {
            if (isCrossContext) return this;
            isCrossContext = true;
            InjectionBinding local;
            if (owner.bindings.TryGetValue(key, out local) && local == this) owner.bindings.Remove(key);
            InjectionBinder cross = InjectionBinder.Cross;
            if (!cross.bindings.ContainsKey(key)) cross.bindings[key] = this;
            return this;
        }
    }

    public class InjectionBinder : IInjectionBinder, IInjector
    {
        private static InjectionBinder cross;
        private static readonly Dictionary<Type, MemberInfo[]> members = new Dictionary<Type, MemberInfo[]>();
        internal readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();

        /// <summary>Raised for every object the binders construct (binding, instance); lets command binders follow re-bound signals.</summary>
        internal static event Action<InjectionBinding, object> Created;

        /// <summary>The one binder shared by every context (made on first use, forgotten by Context.EngineReset).</summary>
        internal static InjectionBinder Cross => cross ?? (cross = new InjectionBinder());

        internal static void ResetCross()
        {
            cross = null;
            Created = null;
        }

        public IInjector injector => this;

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(this, key);
            bindings[key] = binding;
            return binding;
        }

        public IInjectionBinding GetBinding<T>() { return Find(typeof(T)); }

        public IInjectionBinding GetBinding(Type key) { return Find(key); }

        public void Unbind<T>() { Unbind(typeof(T)); }

        public void Unbind(Type key)
        {
            if (!bindings.Remove(key) && this != Cross) Cross.bindings.Remove(key);
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T)); }

        public object GetInstance(Type key) { return Resolve(key, null, null); }

        public object Inject(object target) { Inject(target, null); return target; }

        internal InjectionBinding Find(Type key)
        {
            InjectionBinding binding;
            if (bindings.TryGetValue(key, out binding)) return binding;
            if (this != cross && cross != null && cross.bindings.TryGetValue(key, out binding)) return binding;
            return null;
        }

        /// <summary>Builds a fresh object of the type (constructor + members), preferring the extra values by type.</summary>
        internal object Instantiate(Type type, IList<KeyValuePair<Type, object>> extras)
        {
            return Create(type, null, extras);
        }

        /// <summary>Fills the [Inject] fields and properties (base classes and non-public included).</summary>
        internal void Inject(object target, IList<KeyValuePair<Type, object>> extras)
        {
            if (target == null) return;
            foreach (MemberInfo member in InjectedMembers(target.GetType()))
            {
                var field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(target, Resolve(field.FieldType, extras, member));
                    continue;
                }
                var property = (PropertyInfo)member;
                MethodInfo setter = property.GetSetMethod(true);
                if (setter == null) throw new InjectionException("[Inject] property without a setter: " + Describe(member));
                setter.Invoke(target, new[] { Resolve(property.PropertyType, extras, member) });
            }
        }

        private object Resolve(Type type, IList<KeyValuePair<Type, object>> extras, MemberInfo member)
        {
            if (extras != null)
            {
                foreach (KeyValuePair<Type, object> extra in extras)
                    if (extra.Key == type) return extra.Value;
                foreach (KeyValuePair<Type, object> extra in extras)
                    if (type.IsAssignableFrom(extra.Key)) return extra.Value;
            }
            InjectionBinding binding = Find(type);
            if (binding == null)
            {
                string where = member != null ? " (needed by " + Describe(member) + ")" : "";
                throw new InjectionException("InjectionException: no binding for " + type.FullName + where);
            }
            return Produce(binding);
        }

        private object Produce(InjectionBinding binding)
        {
            if (binding.hasValue)
            {
                if (!binding.injected)
                {
                    binding.injected = true;
                    Inject(binding.instance, null);
                }
                return binding.instance;
            }
            if (binding.singleton && binding.instance != null) return binding.instance;
            return Create(binding.concrete, binding, null);
        }

        private object Create(Type type, InjectionBinding binding, IList<KeyValuePair<Type, object>> extras)
        {
            if (type.IsInterface || type.IsAbstract)
                throw new InjectionException("InjectionException: cannot construct " + type.FullName +
                                             (binding != null ? " bound to " + binding.key.FullName : "") + " (interface or abstract)");
            ConstructorInfo[] constructors = type.GetConstructors();
            // Without a marked constructor, this stub picks the public constructor with the most
            // parameters and treats an Inject-marked constructor as the chosen one. StrangeIoC
            // instead uses a [Construct]-tagged constructor, or else the one with the fewest
            // parameters. A class with several constructors can therefore be built differently
            // here.
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(global::Inject), true))
                                          ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            object result;
            if (constructor == null)
            {
                result = Activator.CreateInstance(type, true);
            }
            else
            {
                object[] args = constructor.GetParameters().Select(p => Resolve(p.ParameterType, extras, constructor)).ToArray();
                result = constructor.Invoke(args);
            }
            if (binding != null && binding.singleton) binding.instance = result;
            // Members are injected here, but no [PostConstruct] methods are run afterwards, unlike
            // StrangeIoC, which calls them once injection is complete. Setup code placed in such
            // methods never runs under this stub.
            Inject(result, extras);
            if (binding != null && Created != null) Created(binding, result);
            return result;
        }

        private static MemberInfo[] InjectedMembers(Type type)
        {
            MemberInfo[] found;
            if (members.TryGetValue(type, out found)) return found;
            var list = new List<MemberInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                list.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(global::Inject), true)));
                list.AddRange(t.GetProperties(flags).Where(p => p.IsDefined(typeof(global::Inject), true)));
            }
            found = list.ToArray();
            members[type] = found;
            return found;
        }

        private static string Describe(MemberInfo member)
        {
            return member.DeclaringType.FullName + "." + (member is ConstructorInfo ? "ctor" : member.Name);
        }
    }
}
