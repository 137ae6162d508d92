using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// The purchase state changed (a product was bought); listeners re-read IsPurchased.
	/// </summary>
	public class TallenorStoreUpdateStateSignal : Signal
	{
	}
}
