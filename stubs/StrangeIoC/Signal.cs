// Stand-in for StrangeIoC's signals (strange.extensions.signal.*); the library is not available here.
using System;
using strange.extensions.signal.api;

namespace strange.extensions.signal.api
{
    /// <summary>What every signal offers a binder: untyped listening and its payload types.</summary>
    public interface IBaseSignal
    {
        void AddBaseListener(Action<IBaseSignal, object[]> callback);
        void RemoveBaseListener(Action<IBaseSignal, object[]> callback);
        Type[] GetTypes();
    }
}

namespace strange.extensions.signal.impl
{
    /// <summary>Common base: typed listeners run first, then the untyped (binder) listeners with the payload as object[].</summary>
    public abstract class BaseSignal : IBaseSignal
    {
        private Action<IBaseSignal, object[]> baseListener;

        public void AddBaseListener(Action<IBaseSignal, object[]> callback) { baseListener = Add(baseListener, callback); }

        public void RemoveBaseListener(Action<IBaseSignal, object[]> callback) { baseListener = Remove(baseListener, callback); }

        public abstract Type[] GetTypes();

        protected void DispatchToBase(params object[] args)
        {
            Action<IBaseSignal, object[]> listener = baseListener;
            if (listener != null) listener(this, args);
        }

        /// <summary>
        /// Listeners are only ever kept until removed: this stub has no AddOnce or one-shot
        /// listeners, which StrangeIoC's signals offer.
        /// </summary>
        protected static TD Add<TD>(TD list, TD callback) where TD : Delegate
        {
            if (callback == null || (list != null && Array.IndexOf(list.GetInvocationList(), callback) >= 0)) return list;
            return (TD)Delegate.Combine(list, callback);
        }

        protected static TD Remove<TD>(TD list, TD callback) where TD : Delegate
        {
            return (TD)Delegate.Remove(list, callback);
        }
    }

    public class Signal : BaseSignal
    {
        private Action listener;

        public void AddListener(Action callback) { listener = Add(listener, callback); }
        public void RemoveListener(Action callback) { listener = Remove(listener, callback); }
        public override Type[] GetTypes() { return Type.EmptyTypes; }

        public void Dispatch()
        {
            listener?.Invoke();
            DispatchToBase();
        }
    }

    public class Signal<T> : BaseSignal
    {
        private Action<T> listener;

        public void AddListener(Action<T> callback) { listener = Add(listener, callback); }
        public void RemoveListener(Action<T> callback) { listener = Remove(listener, callback); }
        public override Type[] GetTypes() { return new[] { typeof(T) }; }

        public void Dispatch(T arg)
        {
            listener?.Invoke(arg);
            DispatchToBase(arg);
        }
    }

    public class Signal<T1, T2> : BaseSignal
    {
        private Action<T1, T2> listener;

        public void AddListener(Action<T1, T2> callback) { listener = Add(listener, callback); }
        public void RemoveListener(Action<T1, T2> callback) { listener = Remove(listener, callback); }
        public override Type[] GetTypes() { return new[] { typeof(T1), typeof(T2) }; }

        public void Dispatch(T1 arg1, T2 arg2)
        {
            listener?.Invoke(arg1, arg2);
            DispatchToBase(arg1, arg2);
        }
    }
}
