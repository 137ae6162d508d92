using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A scene is being left and asks for its open popups to go.
    /// </summary>
    public class TallenorRemovePopupSignal : Signal
    {
    }
}
