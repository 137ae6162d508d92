using UnityEngine;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// Device plugins reached through the publishing SDK.
	/// </summary>
	public class TallenorPluginManager
	{
		/// <summary>
		/// Asks for local notifications (done once the first-time flow is over).
		/// </summary>
		public void RegisterNotifications()
		{
			Debug.Log("TallenorPluginManager: register notifications");
			PSDKMgr.Instance.Notifications.Register();
		}
	}
}
