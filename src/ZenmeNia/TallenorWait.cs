using System;
using System.Collections;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Coroutine helpers, run with StartCoroutine(TallenorWait.WaitForTime(...)).
	/// </summary>
	public static class TallenorWait
	{
		/// <summary>
		/// Waits pTime seconds of scaled time, then runs pAction.
		/// </summary>
		public static IEnumerator WaitForTime(float pTime, Action pAction)
		{
			yield return new WaitForSeconds(pTime);
			if (pAction != null) {
				pAction();
			}
		}

		/// <summary>
		/// Waits frame by frame for as long as pWhile returns true, then runs pAction.
		/// </summary>
		public static IEnumerator WaitForFunc(Func<bool> pWhile, Action pAction)
		{
			while (pWhile != null && pWhile()) {
				yield return null;
			}
			if (pAction != null) {
				pAction();
			}
		}
	}
}
