using strange.extensions.signal.impl;

/// <summary>
/// A boy's relationship has changed during the dance: his contact card re-draws its heart meter.
/// </summary>
public class ContactHeartSingal : Signal<ContactRoleData>
{
}
