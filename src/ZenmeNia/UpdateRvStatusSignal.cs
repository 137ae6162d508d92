using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// The rewarded-video state may have changed (an ad was shown, or the app came back); listeners
	/// re-read TallenorMainController.AdsControl.RVReady.
	/// </summary>
	public class UpdateRvStatusSignal : Signal
	{
	}
}
