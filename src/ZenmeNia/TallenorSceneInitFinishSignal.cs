using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A scene has finished setting itself up (the map sends false once its first frame is over).
    /// </summary>
    public class TallenorSceneInitFinishSignal : Signal<bool>
    {
    }
}
