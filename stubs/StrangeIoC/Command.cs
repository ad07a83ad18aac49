// Stand-in for StrangeIoC's signal commands (strange.extensions.command.*); the library is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.api;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        bool retain { get; }
        void Execute();
        void Retain();
        void Release();
    }

    /// <summary>Signal type → commands run on each dispatch.</summary>
    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding To(Type command);
        ICommandBinding InSequence();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
        ICommandBinding Bind(Type signalType);
        ICommandBinding GetBinding<T>();
    }
}

namespace strange.extensions.command.impl
{
    /// <summary>A unit of work created, injected (bindings + the signal's payload) and executed per dispatch.</summary>
    public class Command : ICommand
    {
        internal Action finished;

        [Inject] public IInjectionBinder injectionBinder { get; set; }
        [Inject] public ICommandBinder commandBinder { get; set; }

        public bool retain { get; private set; }

        /// <summary>
        /// The body is empty in this stub, while StrangeIoC's Command.Execute throws a
        /// CommandException when a subclass does not override it.
        /// </summary>
        public virtual void Execute() { }

        /// <summary>Keeps the command (and its sequence) waiting until Release.</summary>
        public void Retain() { retain = true; }

        public void Release()
        {
            if (!retain) return;
            retain = false;
            Action next = finished;
            finished = null;
            next?.Invoke();
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool sequence;

        public ICommandBinding To<T>() { return To(typeof(T)); }

        public ICommandBinding To(Type command) { commands.Add(command); return this; }

        public ICommandBinding InSequence() { sequence = true; return this; }
    }

    /// <summary>Binds signal types to commands: listens on the signal instance(s) the injection binder hands out.</summary>
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly InjectionBinder injector;
        private readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();
        private readonly Dictionary<IBaseSignal, Action<IBaseSignal, object[]>> listened = new Dictionary<IBaseSignal, Action<IBaseSignal, object[]>>();

        public SignalCommandBinder(IInjectionBinder injectionBinder)
        {
            injector = (InjectionBinder)injectionBinder;
            InjectionBinder.Created += OnCreated;
        }

        public ICommandBinding Bind<T>() { return Bind(typeof(T)); }

        /// <summary>Adds to the signal's binding; binds the signal ToSingleton here when no binder knows it.</summary>
        public ICommandBinding Bind(Type signalType)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(signalType, out binding))
            {
                binding = new CommandBinding();
                bindings[signalType] = binding;
            }
            if (injector.Find(signalType) == null) injector.Bind(signalType).ToSingleton();
            Listen(signalType, injector.GetInstance(signalType));
            return binding;
        }

        public ICommandBinding GetBinding<T>()
        {
            CommandBinding binding;
            return bindings.TryGetValue(typeof(T), out binding) ? binding : null;
        }

        /// <summary>Stops listening to every signal (the context is gone).</summary>
        internal void Detach()
        {
            InjectionBinder.Created -= OnCreated;
            foreach (KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>> pair in listened) pair.Key.RemoveBaseListener(pair.Value);
            listened.Clear();
        }

        private void OnCreated(InjectionBinding binding, object instance)
        {
            if (bindings.ContainsKey(binding.key) && injector.Find(binding.key) == binding) Listen(binding.key, instance);
        }

        private void Listen(Type signalType, object instance)
        {
            var signal = instance as IBaseSignal;
            if (signal == null) throw new InjectionException("Command key " + signalType.FullName + " is not a signal");
            if (listened.ContainsKey(signal)) return;
            Action<IBaseSignal, object[]> callback = (s, args) => OnDispatch(signalType, s, args);
            listened[signal] = callback;
            signal.AddBaseListener(callback);
        }

        private void OnDispatch(Type signalType, IBaseSignal signal, object[] args)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(signalType, out binding)) return;
            Type[] types = signal.GetTypes();
            var payload = new List<KeyValuePair<Type, object>>();
            for (int i = 0; i < types.Length && i < args.Length; i++) payload.Add(new KeyValuePair<Type, object>(types[i], args[i]));
            Run(binding.commands.ToArray(), 0, binding.sequence, payload);
        }

        private void Run(Type[] commands, int start, bool sequence, List<KeyValuePair<Type, object>> payload)
        {
            for (int i = start; i < commands.Length; i++)
            {
                var command = injector.Instantiate(commands[i], payload) as ICommand;
                if (command == null) throw new InjectionException(commands[i].FullName + " is not a command");
                command.Execute();
                var concrete = command as Command;
                // Sequences here have no failure path, while StrangeIoC commands can also call
                // Fail or Cancel to stop the rest of a sequence.
                if (!sequence || concrete == null) continue;
                if (!concrete.retain) continue;
                int next = i + 1;
                concrete.finished = () =>
                {
                    Run(commands, next, true, payload);
                };
                return;
            }
        }
    }
}
