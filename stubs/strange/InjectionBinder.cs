// Stand-in for StrangeIoC (not rebuilt): a small injection binder (type -> value or single instance) that fills [Inject] members.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception { public InjectionException(string message) : base(message) { } }

    public class InjectionBinder
    {
        // Set by the game's framework (TallenorRoot); GameView reads it when it wakes. A fresh engine world clears it.
        public static InjectionBinder Current { get; set; }

        static InjectionBinder() { UnityEngine.StandIn.Player.OnReset += () => Current = null; }

        class Binding { public object Value; public Type Concrete; }

        readonly Dictionary<(Type, object), Binding> bindings = new Dictionary<(Type, object), Binding>();
        // A scene's binding over one of the whole app's shadows it, as a scene context over the root context: unbinding it
        // brings the app's binding back.
        readonly Dictionary<(Type, object), Stack<Binding>> shadowed = new Dictionary<(Type, object), Stack<Binding>>();

        void Set((Type, object) key, Binding b)
        {
            if (bindings.TryGetValue(key, out var old))
            {
                if (!shadowed.TryGetValue(key, out var stack)) shadowed[key] = stack = new Stack<Binding>();
                stack.Push(old);
            }
            bindings[key] = b;
        }

        public void Bind(Type type, object value, object name = null) { Set((type, name), new Binding { Value = value }); }

        // One instance of `concrete` (default: type itself), made on the first get and then injected.
        public void BindSingleton(Type type, Type concrete = null, object name = null)
        {
            concrete = concrete ?? type;
            if (concrete.IsAbstract || !type.IsAssignableFrom(concrete))
                throw new InjectionException("cannot bind " + type + " to a single " + concrete);
            Set((type, name), new Binding { Concrete = concrete });
        }

        public void Bind<T>(T value, object name = null) { Bind(typeof(T), value, name); }
        public void BindSingleton<T>(object name = null) { BindSingleton(typeof(T), typeof(T), name); }
        public void BindSingleton<T, TConcrete>(object name = null) where TConcrete : T { BindSingleton(typeof(T), typeof(TConcrete), name); }

        public bool HasBinding(Type type, object name = null) { return bindings.ContainsKey((type, name)); }
        public bool HasBinding<T>(object name = null) { return HasBinding(typeof(T), name); }

        public void Unbind(Type type, object name = null)
        {
            if (shadowed.TryGetValue((type, name), out var stack) && stack.Count > 0) bindings[(type, name)] = stack.Pop();
            else bindings.Remove((type, name));
        }
        public void Unbind<T>(object name = null) { Unbind(typeof(T), name); }

        public T GetInstance<T>(object name = null) { return (T)GetInstance(typeof(T), name); }

        public object GetInstance(Type type, object name = null)
        {
            if (!bindings.TryGetValue((type, name), out var b))
                throw new InjectionException("no binding for " + type.FullName + (name == null ? "" : " named " + name));
            if (b.Value == null && b.Concrete != null)
            {
                b.Value = Create(b.Concrete);
                Inject(b.Value); // stored before injecting, so two singletons may refer to each other
            }
            return b.Value;
        }

        static object Create(Type concrete)
        {
            if (typeof(UnityEngine.Component).IsAssignableFrom(concrete))
            {
                var go = new UnityEngine.GameObject(concrete.Name);
                UnityEngine.Object.DontDestroyOnLoad(go);
                return go.AddComponent(concrete);
            }
            return Activator.CreateInstance(concrete, true);
        }

        // Fills every [Inject] property and field of target, private and inherited ones included.
        public void Inject(object target)
        {
            if (target == null) return;
            var missing = new List<string>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var p in t.GetProperties(flags))
                {
                    if (!p.IsDefined(typeof(InjectAttribute), true) || p.GetSetMethod(true) == null) continue;
                    if (HasBinding(p.PropertyType)) p.SetValue(target, GetInstance(p.PropertyType));
                    else missing.Add(t.Name + "." + p.Name + " : " + p.PropertyType.Name);
                }
                foreach (var f in t.GetFields(flags))
                {
                    if (!f.IsDefined(typeof(InjectAttribute), true)) continue;
                    if (HasBinding(f.FieldType)) f.SetValue(target, GetInstance(f.FieldType));
                    else missing.Add(t.Name + "." + f.Name + " : " + f.FieldType.Name);
                }
            }
            if (missing.Count > 0)
                throw new InjectionException("cannot inject " + target.GetType().Name + ", no binding for " + string.Join(", ", missing));
        }
    }
}
