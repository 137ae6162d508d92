using strange.extensions.signal.impl;

/// <summary>
/// The rank popup has closed; the map unlocks its input and particles again.
/// </summary>
public class RankPopupCloseSignal : Signal
{
}
