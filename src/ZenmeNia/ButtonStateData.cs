using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// Lock states of buttons unlocked for this session only (by a rewarded video); ClearRvRelease
	/// forgets them.
	/// </summary>
	public class ButtonStateData
	{
		public static readonly ButtonStateData Instance = new ButtonStateData();

		private readonly Dictionary<string, bool> m_States = new Dictionary<string, bool>();

		public void SetState(string key, bool state)
		{
			m_States[key] = state;
		}

		public bool GetState(string key)
		{
			bool state;
			return m_States.TryGetValue(key, out state) && state;
		}

		public void Clear()
		{
			m_States.Clear();
		}
	}
}
