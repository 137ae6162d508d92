using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// Clicks, from code, the buttons that match the ID or key (a back press on a close button ...).
    /// </summary>
    public class TallenorUIButtonTriggerClickSignal : Signal<TallenorUIButtonIDProperty>
    {
    }
}
