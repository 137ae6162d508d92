using System;
using System.Collections;
using UnityEngine;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// Rewarded videos and interstitials, shown through the publishing SDK's ads service.
	/// </summary>
	public class TallenorAdsControl
	{
		public bool RVReady
		{
			get { return PSDKMgr.Instance.Ads.RewardedReady; }
		}

		/// <summary>
		/// Shows a rewarded video for pControl; when it is watched to the end, pControl.OnRvReleased
		/// runs. Afterwards UpdateRvStatusSignal goes out, since the ad is used up.
		/// </summary>
		public void RequesetRV(ITallenorLockableStateControl pControl)
		{
			if (!RVReady) {
				Debug.Log("TallenorAdsControl: no rewarded video ready for " + (pControl == null ? "?" : pControl.GetRVKey()));
				return;
			}
			PSDKMgr.Instance.Ads.ShowRewarded(delegate(bool pWatched) {
				Debug.Log("TallenorAdsControl: rewarded video " + (pWatched ? "watched" : "not watched"));
				if (pWatched && pControl != null) {
					pControl.OnRvReleased();
				}
				TallenorRoot.GetInstance<UpdateRvStatusSignal>().Dispatch();
			});
		}

		/// <summary>
		/// Shows an interstitial when one is ready, then calls pOnFinish(shown, true) the next frame;
		/// the game goes on either way.
		/// </summary>
		public IEnumerator showInterstitial(Action<bool, bool> pOnFinish)
		{
			bool tShown = false;
			PSDKMgr.Instance.Ads.ShowInterstitial(delegate(bool pShown) { tShown = pShown; });
			yield return null;
			if (pOnFinish != null) {
				pOnFinish(tShown, true);
			}
		}
	}
}
