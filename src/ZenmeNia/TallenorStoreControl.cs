using System;
using UnityEngine;
using Game;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// In-app purchases. The purchase state comes from the publishing SDK's billing, so a product
	/// counts as bought only once billing says so. FullVersion includes every other product.
	/// </summary>
	public class TallenorStoreControl
	{
		/// <summary>
		/// The control TallenorRoot made; the same object that is injected.
		/// </summary>
		public static TallenorStoreControl Instance { get; private set; }

		[Inject]
		public TallenorStoreUpdateStateSignal updateStateSignal { get; set; }

		public TallenorStoreControl()
		{
			Instance = this;
		}

		/// <summary>
		/// The billing product of a store ID: its enum name, e.g. "SkiRunner".
		/// </summary>
		public static string GetProductID(TallenorStoreID pStoreID)
		{
			return pStoreID.ToString();
		}

		/// <summary>
		/// None stands for "nothing to buy", so it counts as bought.
		/// </summary>
		public bool IsPurchased(TallenorStoreID pStoreID)
		{
			if (pStoreID == TallenorStoreID.None) {
				return true;
			}
			PsdkBilling tBilling = PSDKMgr.Instance.Billing;
			return tBilling.IsPurchased(GetProductID(pStoreID)) || tBilling.IsPurchased(GetProductID(TallenorStoreID.FullVersion));
		}

		/// <summary>
		/// Asks billing for the product; on success the state signal goes out before pResult is told.
		/// </summary>
		public void Purchase(TallenorStoreID pStoreID, Action<bool> pResult)
		{
			Debug.Log("TallenorStoreControl: purchase " + GetProductID(pStoreID));
			PSDKMgr.Instance.Billing.Purchase(GetProductID(pStoreID), delegate(bool pSuccess) {
				Debug.Log("TallenorStoreControl: " + GetProductID(pStoreID) + (pSuccess ? " bought" : " not bought"));
				if (pSuccess) {
					updateStateSignal.Dispatch();
				}
				if (pResult != null) {
					pResult(pSuccess);
				}
			});
		}
	}
}
