using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// Sent with the button on every button click; scenes and popups route it by ID or key.
    /// </summary>
    public class TallenorUIButtonClickSignal : Signal<TallenorUINormalButton>
    {
    }
}
