// Stand-in for StrangeIoC (not rebuilt): signals that keep their listeners and call them on Dispatch.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
    internal static class NamespaceMarker { } // src names this namespace in using lines only
}

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal<TDelegate> where TDelegate : Delegate
    {
        readonly List<TDelegate> listeners = new List<TDelegate>();

        public void AddListener(TDelegate callback) { if (callback != null && !listeners.Contains(callback)) listeners.Add(callback); }
        public void RemoveListener(TDelegate callback) { listeners.Remove(callback); }
        public void RemoveAllListeners() { listeners.Clear(); }

        // Listeners added or removed while dispatching take effect on the next dispatch.
        protected void Invoke(Action<TDelegate> call)
        {
            var now = new List<TDelegate>(listeners);
            foreach (var listener in now) call(listener);
        }
    }

    public class Signal : BaseSignal<Action> { public void Dispatch() { Invoke(l => l()); } }
    public class Signal<T> : BaseSignal<Action<T>> { public void Dispatch(T a) { Invoke(l => l(a)); } }
    public class Signal<T, U> : BaseSignal<Action<T, U>> { public void Dispatch(T a, U b) { Invoke(l => l(a, b)); } }
    public class Signal<T, U, V> : BaseSignal<Action<T, U, V>> { public void Dispatch(T a, U b, V c) { Invoke(l => l(a, b, c)); } }
}
