using System.Collections.Generic;
using UnityEngine;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// Analytics events (Flurry). Events go to the publishing SDK's analytics service; parameter
	/// values are sent as text.
	/// </summary>
	public static class TallenorFlurry
	{
		public static void LogEvent(string pEventName)
		{
			Send(pEventName, null);
		}

		public static void LogEvent(string pEventName, Dictionary<string, object> pParams)
		{
			Dictionary<string, string> tParams = new Dictionary<string, string>();
			if (pParams != null) {
				foreach (KeyValuePair<string, object> pair in pParams) {
					tParams[pair.Key] = pair.Value == null ? string.Empty : pair.Value.ToString();
				}
			}
			Send(pEventName, tParams);
		}

		/// <summary>
		/// One-parameter event, e.g. LogEvent("Main_Scene_Unlock_Progress", "Progress", "2_of_3").
		/// </summary>
		public static void LogEvent(string pEventName, string pParamName, object pValue)
		{
			Dictionary<string, string> tParams = new Dictionary<string, string>();
			tParams[pParamName] = pValue == null ? string.Empty : pValue.ToString();
			Send(pEventName, tParams);
		}

		/// <summary>
		/// Starts a timed event; it stays open until TimeEnd is called with the same name.
		/// </summary>
		public static void TimeStart(string pEventName)
		{
			Debug.Log("Flurry TimeStart: " + pEventName);
			PSDKMgr.Instance.Analytics.StartTimedEvent(pEventName);
		}

		public static void TimeEnd(string pEventName)
		{
			Debug.Log("Flurry TimeEnd: " + pEventName);
			PSDKMgr.Instance.Analytics.EndTimedEvent(pEventName);
		}

		private static void Send(string pEventName, Dictionary<string, string> pParams)
		{
			Debug.Log("Flurry: " + pEventName + (pParams == null || pParams.Count == 0 ? string.Empty : " " + string.Join(", ", FormatParams(pParams))));
			PSDKMgr.Instance.Analytics.LogEvent(pEventName, pParams);
		}

		private static List<string> FormatParams(Dictionary<string, string> pParams)
		{
			List<string> tList = new List<string>();
			foreach (KeyValuePair<string, string> pair in pParams) {
				tList.Add(pair.Key + "=" + pair.Value);
			}
			return tList;
		}
	}
}
