using strange.extensions.signal.impl;

/// <summary>
/// The revive popup has closed: true when a watched video earned a revive, false to end the run.
/// </summary>
public class ReviveSignal : Signal<bool>
{
}
