// Stand-in for the TabTale publishing SDK (not rebuilt): the signal sent when a publisher location (an ad break) closes.
using strange.extensions.signal.impl;

namespace TabTale.Publishing
{
    public class LocationResult
    {
        public string location;
        public LocationResult(string location) { this.location = location; }
    }
}

namespace TabTale
{
    public class LocationClosedSignal : Signal<TabTale.Publishing.LocationResult> { }
}
