using System;
using strange.extensions.injector.impl;

namespace ZenmeNia
{
	/// <summary>
	/// The bindings of one scene: bound when its scene starts (before the scene's objects are
	/// injected) and unbound when the scene ends. The module itself is bound under its own type and
	/// its base types, so scene objects can inject it.
	/// </summary>
	public abstract class TallenorSceneModuleBase : TallenorModuleBase
	{
		/// <summary>
		/// The scene this module belongs to.
		/// </summary>
		public TallenorGenericSceneBase SceneManager { get; private set; }

		internal void Enter(TallenorGenericSceneBase pScene)
		{
			SceneManager = pScene;
			InjectionBinder tBinder = TallenorRoot.Binder;
			for (Type t = GetType(); t != typeof(TallenorModuleBase); t = t.BaseType) {
				tBinder.Bind(t, this, null);
			}
			Init();
			tBinder.Inject(this);
		}

		internal void Exit()
		{
			Clean();
			InjectionBinder tBinder = TallenorRoot.Binder;
			for (Type t = GetType(); t != typeof(TallenorModuleBase); t = t.BaseType) {
				tBinder.Unbind(t);
			}
			SceneManager = null;
		}
	}
}
