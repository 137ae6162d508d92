using strange.extensions.signal.impl;

/// <summary>
/// The contacts popup's fall animation (injected by the popups; nothing in the game sends it).
/// </summary>
public class DownEventSignal : Signal
{
}
