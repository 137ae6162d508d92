using System;
using UnityEngine;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// The store popup for one product (the scene lock popup and the main store). A "Buy" button
	/// asks billing for the product and closes the popup once it is bought; closing tells the
	/// caller whether the product is bought.
	/// </summary>
	public class TallenorStorePopup : TallenorGenericPopupBase
	{
		[Inject]
		public TallenorStoreControl storeControl { get; set; }

		private TallenorStoreID m_StoreID = TallenorStoreID.None;
		private Action<bool> m_OnClose;
		private bool m_HasFrom;
		private Vector3 m_From;

		internal void Setup(TallenorStoreID pStoreID, Action<bool> pOnClose)
		{
			m_StoreID = pStoreID;
			m_OnClose = pOnClose;
		}

		/// <summary>
		/// The popup flies in from this world position (the button that opened it).
		/// </summary>
		internal void SetFrom(Vector3 pFrom)
		{
			m_HasFrom = true;
			m_From = pFrom;
		}

		protected override void ShowPopup()
		{
			base.ShowPopup();
			if (m_HasFrom) {
				Vector3 tLocal = m_ScaleParent.transform.localPosition;
				m_ScaleParent.transform.position = m_From;
				LeanTween.moveLocal(m_ScaleParent, tLocal, mNormalAniTime).setIgnoreTimeScale(true);
			}
		}

		protected override void OnButtonClickWithButtonName(string pButtonName)
		{
			if (pButtonName == "Buy") {
				storeControl.Purchase(m_StoreID, delegate(bool pBought) {
					if (pBought) {
						CloseBtnClick();
					}
				});
				return;
			}
			base.OnButtonClickWithButtonName(pButtonName);
		}

		protected override void ClosePopup()
		{
			base.ClosePopup();
			if (m_OnClose != null) {
				m_OnClose(storeControl.IsPurchased(m_StoreID));
			}
		}
	}
}
