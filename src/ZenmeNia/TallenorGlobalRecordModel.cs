using UnityEngine;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// App-wide record for analytics: play time, sessions, scenes reached through the Done button,
	/// and whether the first-time flow has ended. Every change is saved at once.
	/// </summary>
	public class TallenorGlobalRecordModel : StateModel<TallenorGlobalRecordData>
	{
		private float m_CountedUntil = -1f;

		/// <summary>
		/// Whole seconds played over all sessions, up to the last count.
		/// </summary>
		public int GameDuration
		{
			get { return _data.gameDuration; }
		}

		/// <summary>
		/// How many times the app was started, this start included.
		/// </summary>
		public int SessionNumber
		{
			get { return _data.sessionNumber; }
		}

		public int FunnelSceneCount
		{
			get { return _data.funnelSceneCount; }
			set
			{
				_data.funnelSceneCount = value;
				Save();
			}
		}

		public bool FirstTimeFlowOver
		{
			get { return _data.firstTimeFlowOver; }
			set
			{
				_data.firstTimeFlowOver = value;
				Save();
			}
		}

		/// <summary>
		/// Called by TallenorRoot when the app starts.
		/// </summary>
		internal void StartSession()
		{
			_data.sessionNumber++;
			m_CountedUntil = Time.unscaledTime;
			Save();
		}

		/// <summary>
		/// Adds the real time since the last count to the play time (on scene changes, pause, quit).
		/// With pStop the clock stops until the next call (the app went to the background).
		/// </summary>
		internal void CountDuration(bool pStop)
		{
			float tNow = Time.unscaledTime;
			if (m_CountedUntil >= 0f) {
				int tSeconds = (int)(tNow - m_CountedUntil);
				_data.gameDuration += tSeconds;
				m_CountedUntil += tSeconds;
				Save();
			} else {
				m_CountedUntil = tNow;
			}
			if (pStop) {
				m_CountedUntil = -1f;
			}
		}
	}
}
