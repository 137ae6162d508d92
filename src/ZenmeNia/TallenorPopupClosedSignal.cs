using strange.extensions.signal.impl;

namespace ZenmeNia
{
	/// <summary>
	/// A popup has closed; carries the popup's key ("SceneLock", "MainStore", "PausePopup" ...).
	/// </summary>
	public class TallenorPopupClosedSignal : Signal<string>
	{
	}
}
