using strange.extensions.signal.impl;

/// <summary>
/// The contacts popup's rise animation (injected by the popups; nothing in the game sends it).
/// </summary>
public class UpEventSignal : Signal
{
}
