// Stand-in for the TabTale framework (not rebuilt): GameView, a script that injects itself when it wakes and registers its listeners.
using strange.extensions.injector.impl;
using UnityEngine;

namespace TabTale
{
    public class GameView : MonoBehaviour
    {
        bool registered;

        protected virtual void Awake() { Register(); }

        // A view whose own Awake hides this one registers when it starts.
        protected virtual void Start() { if (!registered) Register(); }

        void Register()
        {
            InjectionBinder.Current?.Inject(this);
            registered = true;
            OnRegister();
            AddListeners();
        }

        protected virtual void OnDestroy()
        {
            if (!registered) return;
            registered = false;
            RemoveListeners();
            OnUnRegister();
        }

        protected virtual void OnRegister() { }
        protected virtual void OnUnRegister() { }
        protected virtual void AddListeners() { }
        protected virtual void RemoveListeners() { }
    }
}
