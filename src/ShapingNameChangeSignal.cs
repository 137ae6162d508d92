using strange.extensions.signal.impl;

/// <summary>
/// The player's name was changed (ShapingNamePopup); carries the new name for the labels that show it.
/// </summary>
public class ShapingNameChangeSignal : Signal<string>
{
}
