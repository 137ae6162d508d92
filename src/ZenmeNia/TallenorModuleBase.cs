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
		private List<Type> m_Collected;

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
			if (m_Collected != null) {
				m_Collected.Add(typeof(T));
				return;
			}
			TallenorRoot.Binder.BindSingleton<T>();
		}

		protected void Unbind<T>()
		{
			if (m_Collected == null) {
				TallenorRoot.Binder.Unbind<T>();
			}
		}

		/// <summary>
		/// The types InitSignals and InitDatas would bind, without binding them.
		/// </summary>
		internal List<Type> CollectBoundTypes()
		{
			m_Collected = new List<Type>();
			try {
				InitSignals();
				InitDatas();
				return m_Collected;
			} finally {
				m_Collected = null;
			}
		}
	}
}
