using System;
using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// A group of bindings (signals, data, objects). Init binds them in the order signals, data,
	/// objects; Clean undoes them in the reverse order. Bind makes one shared instance per type, made
	/// when it is first injected. Modules that are not scene modules are found and started by
	/// TallenorRoot and live as long as the app.
	/// </summary>
	public abstract class TallenorModuleBase
	{
		public void Init()
		{
			InitSignals();
			InitDatas();
			InitObjects();
		}

		public void Clean()
		{
			CleanObjects();
			CleanDatas();
			CleanSignals();
		}

		protected virtual void InitSignals() { }
		protected virtual void CleanSignals() { }
		protected virtual void InitDatas() { }
		protected virtual void CleanDatas() { }
		protected virtual void InitObjects() { }
		protected virtual void CleanObjects() { }

		protected void Bind<T>()
		{
			TallenorRoot.Binder.BindSingleton<T>();
		}

		protected void Unbind<T>()
		{
			TallenorRoot.Binder.Unbind<T>();
		}
	}
}
