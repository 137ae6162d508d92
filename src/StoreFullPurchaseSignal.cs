using strange.extensions.signal.impl;

/// <summary>
/// The full version is owned; sent by the map after a store change.
/// </summary>
public class StoreFullPurchaseSignal : Signal
{
}
