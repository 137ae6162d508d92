using System.Collections.Generic;
using UnityEngine;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Audio ID to Resources path table; the game fills it in InitAudioDatas.
	/// </summary>
	public abstract class TallenorAudioBaseData : ITallenorAudioData
	{
		private readonly Dictionary<TallenorAudioID, string> m_AudioDatas = new Dictionary<TallenorAudioID, string>();

		public abstract void InitAudioDatas();

		/// <summary>
		/// A second entry for the same ID replaces the first.
		/// </summary>
		protected void AddAudioData(TallenorAudioID pAudioID, string pAudioName)
		{
			m_AudioDatas[pAudioID] = pAudioName;
		}

		/// <summary>
		/// Null for an ID that was never added.
		/// </summary>
		public string GetAudioName(TallenorAudioID pAudioID)
		{
			string tName;
			return m_AudioDatas.TryGetValue(pAudioID, out tName) ? tName : null;
		}
	}
}
