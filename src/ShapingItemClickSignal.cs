using strange.extensions.signal.impl;

/// <summary>
/// A shaping option that the player owns was chosen (ShapingItemButton); carries the button.
/// </summary>
public class ShapingItemClickSignal : Signal<ShapingItemButton>
{
}
